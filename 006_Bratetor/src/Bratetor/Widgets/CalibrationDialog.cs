#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Bratetor.Comms;
using Bratetor.Maths;

#endregion

namespace Bratetor.Widgets
{
    /// <summary>
    /// The calibration dialog is a form that shows a series of circles on the screen that have to be
    /// touched to calibrate the touch sensor with the display.
    /// </summary>
    public class CalibrationDialog : Form
    {
        /// <summary>
        /// The <see cref="Color" /> used for the background of the calibration dialog
        /// </summary>
        private readonly Color backgroundColor;

        /// <summary>
        /// The <see cref="Color" /> used for the calibration circle
        /// </summary>
        private readonly Color circleColor;

        /// <summary>
        /// The <see cref="Color" /> used for the text displayed under the calibration circle
        /// </summary>
        private readonly Color textColor;

        /// <summary>
        /// An array of <see cref="CalibrationCircle"/>s
        /// </summary>
        private readonly CalibrationCircle[] circle = new CalibrationCircle[NUM_CIRCLES];

        /// <summary>
        /// The graphics for this form
        /// </summary>
        private Graphics g;

        /// <summary>
        /// Counts the incoming touch frames to limit how often the form is repainted
        /// </summary>
        private int SpeedUpCounter;

        /// <summary>
        /// Which of the 9 calibration circles is being shown
        /// </summary>
        private int currentCircle = 0;

        /// <summary>
        /// Defines how many calibration circles are used
        /// </summary>
        private const int NUM_CIRCLES = 9;

        /// <summary>
        /// The button that cancels the calibration
        /// </summary>
        private readonly Button btnCancel = new Button();

        /// <summary>
        /// The detected horizontal orientation of the touch
        /// </summary>
        private Orientation HorizontalOrientation;

        /// <summary>
        /// The detected vertical orientation of the touch
        /// </summary>
        private Orientation VerticalOrientation;

        /// <summary>
        /// The axis orientation
        /// </summary>
        private Orientation AxisOrientation;

        /// <summary>
        /// the touch controller instance that will be calibrated
        /// </summary>
        private readonly ZXYController TouchController;

        /// <summary>
        /// Defines the speed-up factor of the <see cref="CalibrationDialog"/>
        /// </summary>
        public int SpeedUpFactor = 1;

        /// <summary>
        /// Defines the horizontal distance of the outer calibration circles from the screen edge
        /// </summary>
        public double XMarginSize = 75;

        /// <summary>
        /// Defines the vertical distance of the outer calibration circles from the screen edge
        /// </summary>
        public double YMarginSize = 75;

        /// <summary>
        /// Identifies the calibration lines through the calibration circles
        /// </summary>
        private enum CalibLine
        {
            TLtoBL = 0,
            TCtoBC = 1,
            TRtoBR = 2,
            TLtoTR = 3,
            CLtoCR = 4,
            BLtoBR = 5,
        }

        /// <summary>
        /// Identifies whether an axis of the touch is oriented normally or flipped
        /// </summary>
        public enum Orientation
        {
            Normal = 0,
            Flipped = 1,
        }

        /// <summary>
        /// Holds the calibration data for the <see cref="CalibrationDialog"/>
        /// </summary>
        private CalibrationData CalibData;

        /// <summary>
        /// The timeout timer automatically cancels the <see cref="CalibrationDialog"/>
        /// </summary>
        private Timer TimeoutTimer = new Timer();

        /// <summary>
        /// A count down to abort the calibration dialog
        /// </summary>
        private int timeoutCounter = 60;

        /// <summary>
        /// Determines whether the finger must lift off the display before the next calibration
        /// dot is enabled
        /// </summary>
        private bool NeedToLiftOff;
        
        /// <summary>
        /// Defines the contact ID of the touch used for calibrating
        /// </summary>
        public int ContactID = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationDialog" /> class.
        /// </summary>
        /// <remarks>
        /// Uses default values on colors.
        /// </remarks>
        /// <param name="c">
        /// The <see cref="ZXYController" /> to calibrate
        /// </param>
        public CalibrationDialog(ref ZXYController c)
            : this(ref c, Color.White, Color.DarkGreen, Color.Black)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationDialog" /> class.
        /// </summary>
        /// <param name="c">
        /// The <see cref="ZXYController" /> to calibrate
        /// </param>
        /// <param name="bgc">
        /// The <see cref="Color"/> used for the background of the CalibrationDialog
        /// </param>
        /// <param name="cc">
        /// The <see cref="Color"/> used for the calibration-circle
        /// </param>
        /// <param name="tc">
        /// The <see cref="Color"/> used for the text displayed under the calibration circle
        /// </param>
        public CalibrationDialog(ref ZXYController c, Color bgc, Color cc, Color tc)
        {
            TouchController = c;
            backgroundColor = bgc;
            circleColor = cc;
            textColor = tc;

            // Painting is double-buffered and done only in WM_PAINT, to avoid flicker from the
            // frequent Invalidate calls during sampling.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            //To avoid calibration dialogs in memory space when the form is closed by the X button 
            //("Click here to cancel" button) in non-blind mode
            Disposed += calibrationDialog_OnDisposing;

            btnCancel.Text = "Click here to cancel";
            btnCancel.Location = new Point(200, 100);
            btnCancel.Visible = true;
            // Making the button the form's CancelButton also lets the Escape key trigger it.
            CancelButton = btnCancel;
            btnCancel.Height += 50;
            btnCancel.Width += 70;
            Controls.Add(btnCancel);

            //Add the text-lable
            var lblCancelText = new Label();
            lblCancelText.Width += 300;
            lblCancelText.Height += 25;
            lblCancelText.Text =
                "Hold down a touch at the centre \rof each circle as they appear \ror click cancel to abort calibrating.";
            // The label sits 10 pixels below the button, using the button's size after it was
            // enlarged above, so the enlargement must happen first.
            lblCancelText.Location = new Point(btnCancel.Location.X, btnCancel.Location.Y + btnCancel.Height + 10);
            Controls.Add(lblCancelText);

            Paint += calibrationDialog_Paint;
            TouchController.XYDataFrame += calibrationDialog_NewXYData;
        }

        /// <summary>
        /// Clean up unmanaged resources
        /// </summary>
        private void calibrationDialog_OnDisposing(object sender, EventArgs eArgs)
        {
            // Unsubscribing stops the controller's event from calling into, and keeping alive, a
            // closed dialog. This method may run twice, from ShowCalibrationDialog and from
            // Disposed.
            TouchController.XYDataFrame -= calibrationDialog_NewXYData;
            if (TimeoutTimer != null)
            {
                TimeoutTimer.Stop();
            }
            // The null check above makes a second call harmless once the timer has been cleared.
            TimeoutTimer = null;
            foreach (var c in circle)
            {
                if (c != null)
                {
                    c.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Timer tick cancels the form after a certain amount of time and updates the cancel
        /// button text
        /// </summary>
        private void Timer_Tick(object sender, EventArgs eArgs)
        {
            timeoutCounter--;
            // The text is still updated after the click, so it reads 0 seconds at the moment of
            // cancelling.
            if (timeoutCounter == 0)
            {
                // This clicks the cancel button exactly as a user press would, ending the modal
                // dialog.
                btnCancel.PerformClick();
            }
            btnCancel.Text = "Click here to cancel \r(Auto-cancelling in " + timeoutCounter + " seconds)";
        }

        /// <summary>
        /// shows the calibration dialog within a <see cref="Rectangle" /> (usually specifying a
        /// monitor .BOUNDS or a touch display resolution)
        /// </summary>
        /// <param name="w">
        /// The <see cref="IWin32Window"/> which you want this to be modal too
        /// </param>
        /// <param name="ScreenArea">
        /// The size of the screen
        /// </param>
        /// <returns>
        /// The <see cref="DialogResult" /> of the dialog
        /// </returns>
        public DialogResult ShowCalibrationDialog(IWin32Window w, Rectangle ScreenArea)
        {
            MaximizeBox = false;
            MinimizeBox = false;
            FormBorderStyle = FormBorderStyle.None;
            BackColor = backgroundColor;
            WindowState = FormWindowState.Maximized;

            //get the calibration values before any changes
            SLFormula oldFormulaZM1 = TouchController.GlobalCalibrationData.lessThanHorzMeanScale;
            SLFormula oldFormulaZM2 = TouchController.GlobalCalibrationData.lessThanVertMeanScale;
            SLFormula oldFormulaMM1 = TouchController.GlobalCalibrationData.moreThanHorzMeanScale;
            SLFormula oldFormulaMM2 = TouchController.GlobalCalibrationData.moreThanVertMeanScale;

            // With individual calibration, ContactID must be a valid index into
            // IndividualCalibrationData. Otherwise the shared global data is calibrated.
            if (TouchController.UseIndividualCalibration)
            {
                CalibData = TouchController.IndividualCalibrationData[ContactID];
            }
            else
            {
                CalibData = TouchController.GlobalCalibrationData;
            }

            //get the values of the calibrated structure before any changes
            var oldCalibZM1 = CalibData.lessThanHorzMeanScale;
            var oldCalibZM2 = CalibData.lessThanVertMeanScale;
            var oldCalibMM1 = CalibData.moreThanHorzMeanScale;
            var oldCalibMM2 = CalibData.moreThanVertMeanScale;
            var oldCentreHorizontal = CalibData.ScreenCenterHorizontal;
            var oldCentreVertical = CalibData.ScreenCenterVertical;

            g = CreateGraphics();
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.Dispose();
            for (var i = 0; i < circle.Length; i++)
            {
                // The circles are rebuilt on every call, so their positions follow the ScreenArea
                // passed in.
                circle[i] = new CalibrationCircle(CalculateCalibrationCircleCentre(i, ScreenArea), backgroundColor);
            }

            KeyDown += calibrationDialog_KeyPressEventHandler;
            TimeoutTimer = new Timer();
            // With a 1000 ms interval and a counter starting at 60, the dialog auto-cancels after
            // about a minute without touch frames.
            TimeoutTimer.Interval = 1000;
            TimeoutTimer.Tick += Timer_Tick;
            TimeoutTimer.Start();

            // ShowDialog blocks until the form closes. The cleanup call that follows detaches the
            // touch handler so no frames reach the closed dialog.
            var dr = ShowDialog(w);

            // Manually clean up memory
            calibrationDialog_OnDisposing(null, null);
            
            //if the CalibrationDialog was terminated or aborted, abort the calibration routine and
            //return control to the main application
            if (dr == DialogResult.Cancel || dr == DialogResult.Abort)
            {
                // A cancelled or aborted run returns before Calibrate, so the calibration data is
                // left untouched.
                return dr;
            }

            //generate a list of points for the calibration routine
            var p = new List<Point>();
            foreach (var c in circle)
            {
                p.Add(c.location);
            }

            // calculateFrom writes into the formula objects, so fresh ones keep the formulas
            // saved above intact for the restore below.
            CalibData.lessThanHorzMeanScale = new SLFormula();
            CalibData.lessThanVertMeanScale = new SLFormula();
            CalibData.moreThanHorzMeanScale = new SLFormula();
            CalibData.moreThanVertMeanScale = new SLFormula();

            // The ideal points are the circle centres in screen coordinates, given in the same
            // index order as the measured averages.
            Calibrate(p.ToArray(), CalculateAverageTouchCentres());

            var result = MessageBox.Show("Do you want to save this calibration?", "Save calibration?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            //reset the calibration structure to the values before entering the CalibrationDialog
            if (result != DialogResult.Yes)
            {
                // The formulas and screen centre values written by CalculateMouseScaling are
                // restored here.
                TouchController.GlobalCalibrationData.lessThanHorzMeanScale = oldFormulaZM1;
                TouchController.GlobalCalibrationData.lessThanVertMeanScale = oldFormulaZM2;
                TouchController.GlobalCalibrationData.moreThanHorzMeanScale = oldFormulaMM1;
                TouchController.GlobalCalibrationData.moreThanVertMeanScale = oldFormulaMM2;
                CalibData.lessThanHorzMeanScale = oldCalibZM1;
                CalibData.lessThanVertMeanScale = oldCalibZM2;
                CalibData.moreThanHorzMeanScale = oldCalibMM1;
                CalibData.moreThanVertMeanScale = oldCalibMM2;
                CalibData.ScreenCenterHorizontal = oldCentreHorizontal;
                CalibData.ScreenCenterVertical = oldCentreVertical;
            }

            // This runs whether the user answered Yes or No.
            TouchController.UseCalibration = true;

            return dr;
        }

        /// <summary>
        /// Shows the calibration dialog within the primary display resolution bounds
        /// </summary>
        /// <param name="w">
        /// The <see cref="IWin32Window"/> which you want this to be modal too
        /// </param>
        /// <returns>
        /// The <see cref="DialogResult" /> of the dialog
        /// </returns>
        public DialogResult ShowCalibrationDialog(IWin32Window w)
        {
            return ShowCalibrationDialog(w, new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height));
        }

        /// <summary>
        /// Event handler for new xy-data
        /// </summary>
        /// <remarks>
        /// Handles any new xy-data that comes in from the touch display AND performs any special
        /// operations
        /// </remarks>
        private void calibrationDialog_NewXYData(object sender, XYEventArgs e)
        {
            // Frames from other contacts are ignored entirely. They neither sample nor reset the
            // timeout.
            if (e.TouchPoint.ContactID == ContactID)
            {
                SpeedUpCounter++;

                // only log valid data
                if (!NeedToLiftOff)
                {
                    // Samples are recorded only while NeedToLiftOff is clear. Frames arriving
                    // while the finger is still down after a circle completes are ignored, so one
                    // long press cannot fill the next circle.
                    circle[currentCircle].Add(new Point((int)e.TouchPoint.X, (int)e.TouchPoint.Y));

                    if (circle[currentCircle].SamplingComplete)
                    {
                        // Advancing here and then requiring a lift-off means each target needs a
                        // separate touch.
                        currentCircle++;
                        NeedToLiftOff = true;
                    }
                }
                else if (!e.TouchPoint.IsTouched)
                {
                    // Do not reset until touch has be removed
                    NeedToLiftOff = false;
                    // Reaching NUM_CIRCLES is only checked once the finger has lifted after the
                    // ninth circle, so the dialog closes only after the final lift-off.
                    if (currentCircle == NUM_CIRCLES)
                    {
                        // Assigning DialogResult on a modal form closes it and makes ShowDialog
                        // return OK.
                        DialogResult = DialogResult.OK;
                    }
                }

                // Any frame from the tracked contact, touched or not, restarts the 60-second
                // countdown.
                timeoutCounter = 60;

                // Only update the display if either touch removed or speed-up factor allows
                if (SpeedUpCounter % SpeedUpFactor == 0 || e.TouchPoint.IsTouched == false)
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Update the calibration circles
        /// </summary>
        /// <remarks>
        /// Paint event handler that only draws <see cref="NUM_CIRCLES" /> calibration points
        /// on the screen, nicely spread across a <see cref="Rectangle"/> pre-specified by the
        /// <see cref="ShowCalibrationDialog(IWin32Window, Rectangle)"/> function
        /// </remarks>
        private void calibrationDialog_Paint(object sender, PaintEventArgs e)
        {
            // Draw the calibrated circles (done with the OK mark)
            g = e.Graphics;
            for (var i = 0; i < NUM_CIRCLES; i++)
            {
                // While the finger is still down on the circle just completed, its OK mark is
                // drawn above the circle instead of inside it, showing that a lift-off is awaited.
                if (i == currentCircle - 1 && NeedToLiftOff) // If the user just touched the last
                                                             // calibration circle, draw the
                                                             // OK mark above the circle
                {
                    circle[i].DrawDoneAndAwaiting(g);
                }
                else if (i < currentCircle)
                {
                    circle[i].DrawDone(g);
                }
            }

            // Draw the active circle (if it is the last then no more drawing needs to be done so
            // don't do it)
            if (currentCircle < NUM_CIRCLES)
            {
                circle[currentCircle].DrawActive(g);
            }
        }

        /// <summary>
        /// The calibration dialog keyboard handler
        /// </summary>
        private void calibrationDialog_KeyPressEventHandler(object sender, KeyEventArgs e)
        {
            // Close the form if the escape key is pressed
            if (e.KeyValue == 27)
            {
                Close();
            }
        }

        /// <summary>
        /// Works out where the calibration circle should go.
        /// </summary>
        private Point CalculateCalibrationCircleCentre(int number, Rectangle screenArea)
        {
            // Circles are numbered column by column, which is the order Calibrate relies on. For
            // example, number 5 gives column 1 and row 2, the bottom-centre target.
            var width = number/3;
            var height = number%3;

            var temp = new Point();

            switch (height)
            {
                    // Top, middle, bottom
                case 0:
                    // With a 1920x1080 area and 75-pixel margins, circle 8 lands at (1845, 1005)
                    // and circle 4 at (960, 540).
                    temp.Y = (int)(screenArea.Top + YMarginSize);
                    break;

                case 1:
                    // The middle row and column use the exact midpoint of the area, so the margins
                    // only affect the outer circles.
                    temp.Y = (screenArea.Top + screenArea.Bottom)/2;
                    break;

                case 2:
                    temp.Y = (int)(screenArea.Bottom - YMarginSize);
                    break;
            }

            switch (width)
            {
                    // Left, middle, right
                case 0:
                    temp.X = (int)(screenArea.Left + XMarginSize);
                    break;
                case 1:
                    temp.X = (screenArea.Left + screenArea.Right)/2;
                    break;
                case 2:
                    temp.X = (int)(screenArea.Right - XMarginSize);
                    break;
            }
            return temp;
        }

        /// <summary>
        /// Calculates an array of points from the <see cref="CalibrationCircle" />s that are drawn
        /// on the <see cref="CalibrationDialog"/>
        /// </summary>
        /// <returns>
        /// The <see cref="Array"/> of <see cref="Point"/>s which represent the average 'touch centres'
        /// as sampled by the user
        /// </returns>
        private Point[] CalculateAverageTouchCentres()
        {
            var ar = new Point[NUM_CIRCLES];
            for (var i = 0; i < NUM_CIRCLES; i++)
            {
                ar[i] = circle[i].calculateAverage();
            }
            return ar;
        }

        /// <summary>
        /// The calibration routine computes the means of the measured calibration lines and
        /// compares them to the ideal values.
        /// </summary>
        /// <remarks>
        /// It then calculates new <see cref="SLFormula" />s that relate the measured values to
        /// the ideal values.
        /// </remarks>
        /// <param name="ideal">
        /// The <see cref="Array"/> of ideal calibration <see cref="Point"/>s
        /// </param>
        /// <param name="actual">
        /// The <see cref="Array"/> of actually measured calibration <see cref="Point"/>s
        /// </param>
        private void Calibrate(Point[] ideal, Point[] actual)
        {
            //First check the actual data collected for orientation of 'Calibration Points'. The
            //Calibration Points are numbered [0..8] as follows:
            //- Points [0, 1, 2] are the 'left' points (top to bottom)
            //- Points [3, 4, 5] are the 'centre' points (top to bottom)
            //- Points [6, 7, 8] are the 'right' points (top to bottom)
            //To check the orientation, it is sufficient to check points [0], [2] and [6] as follows:
            //- if X (horizontal) value of point[0] is less than of point[6] then the touch is
            //oriented normally horizontally, otherwise it is horizontally flipped
            //- if Y (vertical) value of point[0] is less than of point[2] then the touch is
            //oriented normally vertically, otherwise it is vertically flipped
            if (actual[0].X < actual[6].X)
            {
                Console.WriteLine("Horizontal = Normal");
                HorizontalOrientation = Orientation.Normal;
            }
            else
            {
                Console.WriteLine("Horizontal: Flipped");
                HorizontalOrientation = Orientation.Flipped;
            }
            if (actual[0].Y < actual[2].Y)
            {
                Console.WriteLine("Vertical = Normal");
                VerticalOrientation = Orientation.Normal;
            }
            else
            {
                Console.WriteLine("Vertical = Flipped");
                VerticalOrientation = Orientation.Flipped;
            }
            //For debugging only: print-out of averaged calibration points before they get sorted
            for (var i = 0; i < actual.Length; i++)
            {
                // The ideal and measured arrays share the same index order, so each line prints a
                // target next to its measurement.
                Console.WriteLine("Point " + i + " Theory: " + ideal[i] + " \tActual: " + actual[i]);
            }

            double[] idealValue = new double[6];
            double[] actualValue = new double[6];

            //Compute means for the points
            actualValue[0] = (actual[0].X + actual[1].X + actual[2].X)/3; //VL
            // The centre column (circles 3, 4, 5) gives the mean X that becomes the vertical
            // screen centre further down.
            actualValue[1] = (actual[3].X + actual[4].X + actual[5].X)/3; //VC
            actualValue[2] = (actual[6].X + actual[7].X + actual[8].X)/3; //VR
            // Row means use the Y of one circle from each column. Circles 0, 3 and 6 form the top
            // row.
            actualValue[3] = (actual[0].Y + actual[3].Y + actual[6].Y)/3; //HT
            // The centre row (circles 1, 4, 7) gives the mean Y that becomes the horizontal screen
            // centre further down.
            actualValue[4] = (actual[1].Y + actual[4].Y + actual[7].Y)/3; //HC
            actualValue[5] = (actual[2].Y + actual[5].Y + actual[8].Y)/3; //HB
            //Compute vertical ideal means (L, M, R) 
            idealValue[0] = ideal[0].X;
            idealValue[1] = ideal[3].X;
            idealValue[2] = ideal[6].X;
            //Compute horizontal ideal means (T, M, B) 
            idealValue[3] = ideal[0].Y;
            idealValue[4] = ideal[1].Y;
            idealValue[5] = ideal[2].Y;

            //for debugging only: print-out of VERTICAL values used for calibration
            Console.WriteLine("Ideal means (V): L=" + idealValue[0].ToString("#000") + ", C=" + idealValue[1].ToString("#000") + ", R=" + idealValue[2].ToString("#000"));
            Console.WriteLine("Actual means(V): L=" + actualValue[0].ToString("#000") + ", C=" + actualValue[1].ToString("#000") + ", R=" + actualValue[2].ToString("#000"));
            //for debugging only: print-out of HORIZONTAL values used for calibration
            Console.WriteLine("Ideal means (H): T=" + idealValue[3].ToString("#000") + ", C=" + idealValue[4].ToString("#000") + ", B=" + idealValue[5].ToString("#000"));
            Console.WriteLine("Actual means(H): T=" + actualValue[3].ToString("#000") + ", C=" + actualValue[4].ToString("#000") + ", B=" + actualValue[5].ToString("#000"));
           
            CalculateMouseScaling(actualValue, idealValue);            
        }

        /// <summary>
        /// Given actual calibrated [sampled] and ideal points, will populate a CalibrationData
        /// struct ready for transmission
        /// </summary>
        private void CalculateMouseScaling(double[] act, double[] ideal)
        {
            // Each "Vert" formula maps the column means (X values) of two neighbouring columns
            // onto their ideal X values. The pair left/centre feeds the "less than" formula, and
            // centre/right feeds the "more than" formula.
            CalibData.lessThanVertMeanScale.calculateFrom(act[0], act[1], ideal[0], ideal[1], act[0]);
            CalibData.moreThanVertMeanScale.calculateFrom(act[1], act[2], ideal[1], ideal[2], act[1]);

            // The "Horz" formulas do the same with the row means (Y values): top/centre for "less
            // than" and centre/bottom for "more than".
            CalibData.lessThanHorzMeanScale.calculateFrom(act[3], act[4], ideal[3], ideal[4], act[3]);
            CalibData.moreThanHorzMeanScale.calculateFrom(act[4], act[5], ideal[4], ideal[5], act[4]);

            //set and print out the new 'Screen Center'
            CalibData.ScreenCenterHorizontal = (int)act[4];
            CalibData.ScreenCenterVertical = (int)act[1];
            Console.WriteLine("RHC: " + CalibData.ScreenCenterHorizontal);
            Console.WriteLine("RVC: " + CalibData.ScreenCenterVertical);

            Console.WriteLine("lessThanVertMeanScale: " + CalibData.lessThanVertMeanScale);
            Console.WriteLine("moreThanVertMeanScale: " + CalibData.moreThanVertMeanScale);
            Console.WriteLine("lessThanHorzMeanScale: " + CalibData.lessThanHorzMeanScale);
            Console.WriteLine("moreThanHorzMeanScale: " + CalibData.moreThanHorzMeanScale);
        }

        /// <summary>
        /// A <see cref="CalibrationCircle" /> is a handler class for a circle (control) that the
        /// user is supposed to hold down a touch in its centre
        /// </summary>
        private class CalibrationCircle
        {
            /// <summary>
            /// Defines the required amount of samples for the <see cref="CalibrationCircle" />
            /// before it has to be dismissed
            /// </summary>
            private const int NUM_SAMPLES = 90;

            /// <summary>
            /// Defines the diameter of the <see cref="CalibrationCircle" />
            /// </summary>
            private const int CIRCLE_DIAMETER = 60;

            /// <summary>
            /// Defines the size of the target margins in regards to the <see cref="CIRCLE_DIAMETER" />
            /// </summary>
            private const int TARGET_MARGIN = 20;

            /// <summary>
            /// Defines the XY-offesets of the whole graphical representation of the
            /// <see cref="CalibrationCircle" />
            /// </summary>
            private const int XYOFFSET = CIRCLE_DIAMETER / 2;

            /// <summary>
            /// The centre point of the <see cref="CalibrationCircle" />
            /// </summary>
            public Point location;

            /// <summary>
            /// The upper left horizontal X coordinate of the <see cref="CalibrationCircle" />
            /// </summary>
            private readonly int xCoord;

            /// <summary>
            /// The upper left vertical Y coordinate of the <see cref="CalibrationCircle" />
            /// </summary>
            private readonly int yCoord;

            /// <summary>
            /// Holds the current sample count representing the filled graphical percentage of the
            /// hold down
            /// </summary>
            private int currentSample = 0;

            /// <summary>
            /// Holds the GraphicsPath
            /// </summary>
            private readonly GraphicsPath pth;

            /// <summary>
            /// Holds the path gradient brush generated by the pth
            /// </summary>
            private readonly PathGradientBrush pgb;

            /// <summary>
            /// Holds the solid brush for the <see cref="CalibrationCircle"/>
            /// </summary>
            private readonly Brush brSolid = new SolidBrush(Color.Gainsboro);

            /// <summary>
            /// Defines that the sampling is complete
            /// </summary>
            public bool SamplingComplete = false;

            /// <summary>
            /// <see cref="Array"/> of sample hits on the <see cref="CalibrationCircle" />
            /// </summary>
            public Point[] sampledTouchLocation = new Point[NUM_SAMPLES];

            /// <summary>
            /// Constructor that initializes the graphical representation of the calibration circle
            /// </summary>
            /// <param name="p">
            /// Defines the center point of the <see cref="CalibrationCircle"/>
            /// </param>
            /// <param name="fade">
            /// A background <see cref="Color"/>; currently not used
            /// </param>
            public CalibrationCircle(Point p, Color fade)
            {
                location = p;
                // The top-left corner is the centre minus half the diameter. A centre at (75, 75)
                // gives a 60-pixel box starting at (45, 45).
                xCoord = location.X - XYOFFSET;
                yCoord = location.Y - XYOFFSET;

                pth = new GraphicsPath();
                pth.AddEllipse(xCoord, yCoord, CIRCLE_DIAMETER, CIRCLE_DIAMETER);
                pgb = new PathGradientBrush(pth);
                pgb.SurroundColors = new[] { Color.Green };
                pgb.CenterColor = Color.LightGreen;
            }

            /// <summary>
            /// Draw the <see cref="CalibrationCircle" /> as the active circle the user should hold
            /// down a touch in the center at
            /// </summary>
            public void DrawActive(Graphics g)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                // The pie sweeps 4 degrees per sample. NUM_SAMPLES of 90 therefore fills exactly
                // 360 degrees when sampling completes, and changing either constant alters how
                // full the circle looks.
                g.FillPie(pgb, xCoord, yCoord, CIRCLE_DIAMETER, CIRCLE_DIAMETER, 0, 4*currentSample);
                g.DrawEllipse(Pens.Green, xCoord, yCoord, CIRCLE_DIAMETER, CIRCLE_DIAMETER);
                // The crosshair spans from TARGET_MARGIN to CIRCLE_DIAMETER - TARGET_MARGIN, i.e.
                // a 20-pixel cross centred on the circle.
                g.DrawLine(Pens.Black, xCoord + TARGET_MARGIN, yCoord + XYOFFSET, xCoord + CIRCLE_DIAMETER - TARGET_MARGIN, yCoord + XYOFFSET);
                g.DrawLine(Pens.Black, xCoord + XYOFFSET, yCoord + TARGET_MARGIN, xCoord + XYOFFSET, yCoord + CIRCLE_DIAMETER - TARGET_MARGIN);
            }

            /// <summary>
            /// Draw the <see cref="CalibrationCircle" /> as a completed circle with an OK mark
            /// in its centre
            /// </summary>
            /// <param name="g">
            /// An instance of <see cref="Graphics"/>
            /// </param>
            public void DrawDone(Graphics g)
            {
                Draw(g);
                using (var f = new Font("Arial", 14))
                {
                    g.DrawString("OK", f, Brushes.Green, location.X - 17, location.Y - 10);
                }
            }

            /// <summary>
            /// Draw the <see cref="CalibrationCircle" /> as a completed circle that awaits the touch
            /// to be lifted, with an OK mark above it
            /// </summary>
            /// <param name="g">
            /// An instance of <see cref="Graphics"/>
            /// </param>
            public void DrawDoneAndAwaiting(Graphics g)
            {
                Draw(g);
                using (var f = new Font("Arial", 14))
                {
                    g.DrawString("OK", f, Brushes.Green, location.X - 17, location.Y - 50);
                }
            }

            /// <summary>
            /// Releases the graphics resources of the <see cref="CalibrationCircle"/>
            /// </summary>
            public void Dispose()
            {
                pgb.Dispose();
                pth.Dispose();
                brSolid.Dispose();
            }

            /// <summary>
            /// Helper function for the calibration circles
            /// </summary>
            /// <param name="g">
            /// An instance of the graphics class
            /// </param>
            public void Draw(Graphics g)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.FillPie(brSolid, xCoord, yCoord, CIRCLE_DIAMETER, CIRCLE_DIAMETER, 0, 4*currentSample);
                g.DrawEllipse(Pens.Silver, xCoord, yCoord, CIRCLE_DIAMETER, CIRCLE_DIAMETER);
                g.DrawLine(Pens.Silver, xCoord + TARGET_MARGIN, yCoord + XYOFFSET, xCoord + CIRCLE_DIAMETER - TARGET_MARGIN, yCoord + XYOFFSET);
                g.DrawLine(Pens.Silver, xCoord + XYOFFSET, yCoord + TARGET_MARGIN, xCoord + XYOFFSET, yCoord + CIRCLE_DIAMETER - TARGET_MARGIN);
            }

            /// <summary>
            /// Function to fill the sample history hit on the graphical/virtual representation of the
            /// circle
            /// </summary>
            public void Add(Point p)
            {
                // Callers must stop calling Add once SamplingComplete is set, because the array
                // holds exactly NUM_SAMPLES entries. The dialog enforces this by setting
                // NeedToLiftOff as soon as a circle completes.
                sampledTouchLocation[currentSample] = p;
                currentSample++;
                if (currentSample >= NUM_SAMPLES)
                {
                    SamplingComplete = true;
                }
            }

            /// <summary>
            /// Calculates averages and returns a point based on the samples that were hit on the
            /// <see cref="CalibrationCircle"/>
            /// </summary>
            /// <returns>A <see cref="Point"/> representing the average sample center</returns>
            public Point calculateAverage()
            {
                // Calculate the average touch centre 
                double av_x = 0;
                double av_y = 0;

                for (var i = 0; i < NUM_SAMPLES; i++)
                {
                    av_x += sampledTouchLocation[i].X;
                    av_y += sampledTouchLocation[i].Y;
                }

                // This divides by NUM_SAMPLES, so the average is only meaningful after every slot
                // has been filled, i.e. after SamplingComplete.
                av_x /= NUM_SAMPLES;
                av_y /= NUM_SAMPLES;

                return new Point((int)av_x, (int)av_y);
            }
        }
    }
}
