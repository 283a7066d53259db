/*
 * Runs a full-screen guided calibration of a touch controller: it puts the controller in a known
 * state, asks the user to touch five numbered targets in turn, and writes the touch threshold,
 * palm threshold and axis swap and flip settings it derives back to the controller's flash. Two
 * outside calls drive it: sampleTouchData polls live status values into per-bin accumulators, and
 * checkState steps the SetupGuideState machine, one step per call. Each target's accumulators are
 * reduced to one signal and bin position in processPseudoTouch. Once all five targets are touched
 * and released, processData picks the settings and applySettings writes them. A 100 ms timer then
 * waits for a held touch or Escape before closing the form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZXY200_Config_Tool
{
    public partial class GuidedSetupForm : Form
    {
        /// <summary>
        /// Every controller read and write goes through this object; the constructor sets it, so no
        /// method may run before construction.
        /// </summary>
        Bratetor.Comms.ZXYController TouchController;

        /// <summary>
        /// There are 80 X bins and 48 Y bins; sampleTouchData picks a bin by dividing raw X by 51
        /// and raw Y by 85. There is one signal slot for each of the five targets.
        /// </summary>
        const int NUM_X_BINS = 80;
        const int NUM_Y_BINS = 48;
        const int NUM_POINTS = 5;

        private bool DebugText = false;


        int screen_w = 200;
        int screen_h = 200;
        int screen_cx = 100;
        int screen_cy = 100;
        /// <summary>
        /// These are running sums and sample counts of touch signal for each position bin, filled
        /// by sampleTouchData and cleared by wipeTouchSamples. processPseudoTouch chooses the bin
        /// with the largest sum.
        /// </summary>
        int[] touchSumX = new int[NUM_X_BINS];
        int[] touchMinX = new int[NUM_X_BINS];
        int[] touchSamplesX = new int[NUM_X_BINS];

        /// <summary>
        /// The Y accumulators are allocated with NUM_X_BINS entries, but wipeTouchSamples and
        /// processPseudoTouch only use the first NUM_Y_BINS of them.
        /// </summary>
        int[] touchSumY = new int[NUM_X_BINS];
        int[] touchMinY = new int[NUM_X_BINS];
        int[] touchSamplesY = new int[NUM_X_BINS];

        /// <summary>
        /// These are indexed by the TargetID value, so slots 1 to 5 hold the CENTRE to TOP_RIGHT
        /// results and slot 0 stays unused. Each slot keeps its previous value if
        /// processPseudoTouch finds no usable touch.
        /// </summary>
        int[] pseudoTouchSignal = new int[6];
        int[] pseudoTouchX = new int[6];
        int[] pseudoTouchY = new int[6];

        System.Drawing.Font fontSml;
        System.Drawing.Font fontLrg;

        /// <summary>
        /// This is overwritten with flash parameter 8 when preparation starts, and restored after
        /// every factory reset. If it is above 10, processData writes a palm threshold of 0.
        /// </summary>
        private ushort maxTouches = 10;
        /// <summary>
        /// This is added to the maximum on-metric read during preparation to give a candidate
        /// on-threshold. The off-metric is multiplied by the 1.4 factor below, so an off-metric of
        /// 50 gives a candidate of 70.
        /// </summary>
        private ushort firstTouchModeOnThresholdSafetyMargin = 10;
        private float firstTouchModeOffThresholdSafetyMargin = 1.4f;

        /// <summary>
        /// The cell size is classed from status parameter 231 in getCellType. It picks the lower
        /// clamp in getThreshEstimate and the table used in getPalmThreshEstimate.
        /// </summary>
        enum CellType
        {
            CT_NONE,
            CT_22,
            CT_32,
            CT_46,
            CT_55
        };
        /// <summary>
        /// This is only set by getCellType, which runs at the end of preparation, so both estimate
        /// functions depend on that having happened first.
        /// </summary>
        CellType cellType;

        /// <summary>
        /// A touch sample counts only when status 224 is above this value. It starts at 120 and
        /// falls by 10 on each retry without touch, and it is not restored between targets.
        /// </summary>
        int pseudoUpperThreshold;
        int retryCount;

        /// <summary>
        /// This counts qualifying samples since the last wipe: touches above the threshold in
        /// GET_TOUCH, and low readings in RELEASE_TOUCH.
        /// </summary>
        int touchSamplesValid;
        int touchMinimum;

        /// <summary>
        /// These are the values computed by processData and written to flash parameters 1, 5, 4, 2
        /// and 3 by applySettings.
        /// </summary>
        UInt16 finalTouchUpperThreshold;
        UInt16 finalPalmThreshold;
        UInt16 finalSwapAxes;
        UInt16 finalFlipX;
        UInt16 finalFlipY;

        /// <summary>
        /// checkState handles every state except RUNNING_EXIT_STATE_MACHINE, so once that state is
        /// entered checkState does nothing and the exit timer takes over.
        /// </summary>
        enum SetupGuideState
        {
            PREP_CONTROLLER,
            GET_TOUCH,
            RELEASE_TOUCH,
            FINISHED,
            FAILED_NO_TOUCH,
            FAILED_NO_RELEASE,
            FAILED_COMMS_ERROR,
            RUNNING_EXIT_STATE_MACHINE
        }
        /// <summary>
        /// This is the current step of the guide; checkState reads it and advances it, and
        /// sampleTouchData uses it to decide what to sample.
        /// </summary>
        SetupGuideState state = SetupGuideState.PREP_CONTROLLER;

        /// <summary>
        /// The numeric value of each target is the number drawn on screen and the index into the
        /// pseudoTouch arrays. DUMMY keeps CENTRE at 1, and END_TARGET is the value reached after
        /// TOP_RIGHT, which ends the touch loop.
        /// </summary>
        enum TargetID
        {
            DUMMY,
            CENTRE,
            TOP_LEFT,
            BOTTOM_LEFT,
            BOTTOM_RIGHT,
            TOP_RIGHT,
            END_TARGET
        }
        TargetID target = TargetID.CENTRE;
        /// <summary>
        /// This counts checkState calls spent in the current state, not clock time. Many states do
        /// their setup only when it is 0, so resetting it to 0 replays that setup.
        /// </summary>
        int stateSeconds = 0;

        /// <summary>
        /// Flash parameter 9 is forced to 1 for the first part of preparation, and this saved value
        /// is written back at the fourth step.
        /// </summary>
        UInt16 firstTouchModeSetting = 0;  // use to save and restore first touch mode
        /// <summary>
        /// The readings from status parameters 228 and 249 and flash parameters 238 and 237 are
        /// used to raise the two flash thresholds, never to lower them.
        /// </summary>
        UInt16 firstTouchModeOnMetricMaxValue = 0;
        UInt16 firstTouchModeOnThreshold = 0;
        UInt16 firstTouchModeOffMetric = 0;
        UInt16 firstTouchModeOffThreshold = 0;

        /// <summary>
        /// 1 waits for the completion message, and 2 waits for a held touch before closing.
        /// exitCounter_100ms counts ticks of the 100 ms exit timer.
        /// </summary>
        Byte exitStateMachine = 0;
        UInt16 exitCounter_100ms = 0;


        /// <summary>
        /// The form sizes itself from the screen and resets its state before any checkState call,
        /// so the first call starts preparation.
        /// </summary>
        public GuidedSetupForm(Bratetor.Comms.ZXYController newTouchController)
        {
            InitializeComponent();
            TouchController = newTouchController;
            initialiseData();
        }

        
        private void startGuide()
        {
            initialiseData();
        }


        /// <summary>
        /// This puts the state machine back to preparation with the first target and the starting
        /// threshold, retry count and minimum. It also reads the screen size used by drawTarget and
        /// resets the message label's look.
        /// </summary>
        private void initialiseData()
        {
            state = SetupGuideState.PREP_CONTROLLER;
            label_HiddenMessages.Visible = false;
            label_ExitMessages.Visible = false;
            label_UserMessages.BorderStyle = BorderStyle.FixedSingle;
            

            // This takes the bounds of the whole screen showing this form, not the client area, so
            // targets are placed relative to the full display. For example, 1920 by 1080 gives a
            // centre of 960, 540.
            Rectangle rect = Screen.GetBounds(this);
            screen_w = rect.Width;
            screen_h = rect.Height;
            screen_cx = screen_w / 2 ;
            screen_cy = screen_h / 2;
            // This is the starting touch threshold for sampling, and GET_TOUCH lowers it after
            // failed windows.
            pseudoUpperThreshold = 120;
            retryCount = 0;
            // processData lowers this to the smallest target signal, so it must start at or above
            // the 2000 cap.
            touchMinimum = 2000;
            target = TargetID.CENTRE;
            stateSeconds = 0;
            fontSml = new System.Drawing.Font("Arial", 10);
            fontLrg = new System.Drawing.Font("Arial Bold", 24);

            label_UserMessages.Visible = false;
            label_UserMessages.Font = fontSml;
            label_UserMessages.ForeColor = System.Drawing.Color.Blue;
            label_UserMessages.Height = 200;
            label_UserMessages.Width = 400;
            label_UserMessages.TextAlign = ContentAlignment.MiddleCenter;


            Console.WriteLine("=== Data for Basic Setup Initialised\n");
        }


        /// <summary>
        /// This classes the controller from status parameter 231 and stores the result in cellType.
        /// For example, a reading of 1700 passes the 1350 and 1650 checks but not 2050, so it gives
        /// CT_46. A reading of 1350 or below gives CT_22.
        /// </summary>
        private CellType getCellType()
        {
            ushort ct;

            ct = TouchController.GetStatusParam(231).Value;  // 231 - CellDrive

            // The later checks only overwrite upward, so the result is the class for the highest
            // limit exceeded.
            if (ct > 1350)
                cellType = CellType.CT_32;
            else
                cellType = CellType.CT_22;

            if (ct > 1650)
                cellType = CellType.CT_46;

            if (ct > 2050)
                cellType = CellType.CT_55;

            return cellType;
        }

        //
        // Note that the entries below need to align with the dip-switch coded
        //  thresholds if/when they become available. There are no settings in flash
        //  for the controller that can be changed in order to over-ride the dip-switches
        //
        private UInt16 getThreshEstimate(UInt16 touchMin)
        {
            UInt16 temp;

            // This takes 62 percent of the weakest touch, rounded down, then clamps it. For
            // example, 400 gives 248 and 600 gives 372, which is capped to 300. A value of 60
            // gives 37, which rises to 50 for CT_22 and to 75 for the other classes.
            temp = (UInt16)(touchMin*62/100);

            if (temp > 300)
                temp = 300;

            // Only CT_22 uses the lower floor of 50, and every other class, including CT_NONE,
            // uses 75.
            if (cellType == CellType.CT_22)
            {
                if (temp < 50)
                    temp = 50;
            }
            else
            {
                if (temp < 75)
                    temp = 75;
            }

            return temp;
        }

        //
        // This entire function is effectively derived from empirical evidence that
        //  used different cell types but then it was applied to all cell types
        //  because there are not flash settings for Palm Threshold that are
        //  dependent on cell type.
        //
        private UInt16 getPalmThreshEstimate( int touchUpperThreshold)
        {
            UInt16[] pt_22  = { 375, 285, 255, 205, 180, 180, 135, 135, 130, 130 };
            UInt16[] pt_32  = { 315, 280, 245, 225, 190, 190, 155, 155, 125, 125 };
            UInt16[] pt_46  = { 225, 210, 185, 155, 150, 150, 130, 130, 125, 125 };
            UInt16[] pt_55  = { 200, 160, 150, 120, 100, 100, 90, 90, 85, 85 };

            UInt16 estThreshold;
            // This maps the upper threshold to a table column in steps of 25, offset by 2 and
            // clamped to 0 to 9. For example, 248 gives 9 minus 2, which is 7, and selects 135 for
            // CT_22 or 90 for CT_55. A threshold of 75 gives column 1, and anything below 75 gives
            // column 0.
            int tuti = (touchUpperThreshold/25) - 2;

            if (tuti < 0)
                tuti = 0;

            if (tuti > 9)
                tuti = 9;

            // An unclassified cell falls back to a fixed 300 instead of a table value.
            switch (cellType)
            {
                case CellType.CT_22:
                    estThreshold = pt_22[tuti];
                    break;

                case CellType.CT_32:
                    estThreshold = pt_32[tuti];
                    break;

                case CellType.CT_46:
                    estThreshold = pt_46[tuti];
                    break;

                case CellType.CT_55:
                    estThreshold = pt_55[tuti];
                    break;

                case CellType.CT_NONE:
                default:
                    estThreshold = 300;
                    break;
            }

            return estThreshold;
        }

        /// <summary>
        /// This clears the sample count and the position accumulators before every new collection
        /// window. The minimum arrays are reset to 2000 so that any real signal will be lower.
        /// </summary>
        void wipeTouchSamples()
        {
            touchSamplesValid = 0;

            for (int i = 0; i < NUM_X_BINS; i++)
            {
                touchSumX[i] = touchSamplesX[i] = 0;
                touchMinX[i] = 2000;
            }

            // Only the first NUM_Y_BINS entries of the Y arrays are cleared here.
            for (int i = 0; i < NUM_Y_BINS; i++)
            {
                touchSumY[i] = touchSamplesY[i] = 0;
                touchMinY[i] = 2000;
            }
        }


        /// <summary>
        /// This turns the five per-target results into final settings. The threshold comes from the
        /// weakest target signal, the palm threshold from that threshold, and the swap and flip
        /// flags from the bin positions of the centre, top-left and bottom-left targets. It must
        /// run after all five targets are processed and after getCellType.
        /// </summary>
        void processData()
        {
            int tIndex;

            // This scans pseudoTouch slots 1 to 5, which are the five real targets, and keeps the
            // smallest signal in touchMinimum.
            for (tIndex = 0; tIndex < 5; tIndex++)
                if (touchMinimum > pseudoTouchSignal[tIndex + 1])
                    touchMinimum = pseudoTouchSignal[tIndex + 1];

            // The cap keeps the value inside the range handled by the UInt16 cast and the 62
            // percent scaling below.
            if (touchMinimum > 2000)
                touchMinimum = 2000;

            finalTouchUpperThreshold = getThreshEstimate((UInt16)touchMinimum);
            if (DebugText) Console.WriteLine("====== Select UT: " + finalTouchUpperThreshold + " based on Min: " + touchMinimum);

            // The palm estimate uses the clamped upper threshold, so it always lands in a table
            // column between 0 and 9.
            finalPalmThreshold = getPalmThreshEstimate(finalTouchUpperThreshold);
            // With more than 10 touches allowed, the palm threshold is written as 0 whatever the
            // table gives.
            if (maxTouches > 10)
            {
                finalPalmThreshold = 0;
            }
            if (DebugText) Console.WriteLine("====== Select PalmT: " + finalPalmThreshold);
            
            // 4 in total - Swap and Flip Axis - compare 1 and 2 OR 3 with signals from 1
            //  this selects between A, B, C, D, E, F, G, H
            if (pseudoTouchX[2] < pseudoTouchX[1])
            {
                // Index 1 is CENTRE, 2 is TOP_LEFT and 3 is BOTTOM_LEFT. The top-left touch falls
                // in a lower X bin than the centre on this branch, and its Y bin is compared next.
                // The bottom-left Y bin then decides between the remaining two layouts.
                if (pseudoTouchY[2] < pseudoTouchY[1])
                {
                    // Equal Y bins fall to the else branch, so a tie picks style B here.
                    if (pseudoTouchY[3] > pseudoTouchY[1])
                    {
                        // A

                        // X increases Going Up
                        // Y increases Going Right
                        if (DebugText) Console.WriteLine("=== Select Axes Style A\n");

                        finalSwapAxes = 0;
                        finalFlipX = 0;
                        finalFlipY = 0;
                    }
                    else
                    {
                        // B

                        // Y increases Going Up
                        // X increases Going Right
                        if (DebugText) Console.WriteLine("=== Select Axes Style B\n");
                        finalSwapAxes = 1;
                        finalFlipX = 0;
                        finalFlipY = 0;
                    }
                }
                else
                {
                    if (pseudoTouchY[3] < pseudoTouchY[1])
                    {
                        // C

                        // x increases going up
                        // y increases going left
                        if (DebugText) Console.WriteLine("=== Select Axes Style C\n");
                        finalSwapAxes = 0;
                        finalFlipX = 0;
                        finalFlipY = 1;
                    }
                    else
                    {
                        // D

                        // y increases going up
                        // x increases going left
                        if (DebugText) Console.WriteLine("=== Select Axes Style D\n");
                        finalSwapAxes = 1;
                        finalFlipX = 1;
                        finalFlipY = 0;
                    }
                }
            }
            else
            {
                // On this branch the top-left X bin is equal to or higher than the centre's, so X
                // runs toward the top-left edge. This covers styles E to H, and the Y comparisons
                // are the same as above.
                if (pseudoTouchY[2] < pseudoTouchY[1])
                {
                    if (pseudoTouchY[3] > pseudoTouchY[1])
                    {
                        // E

                        // x increases going down
                        // y increases going right
                        if (DebugText) Console.WriteLine("=== Select Axes Style E\n");
                        finalSwapAxes = 0;
                        finalFlipX = 1;
                        finalFlipY = 0;
                    }
                    else
                    {
                        // F

                        // y increases going down
                        // x increases going right
                        if (DebugText) Console.WriteLine("=== Select Axes Style F\n");
                        finalSwapAxes = 1;
                        finalFlipX = 0;
                        finalFlipY = 1;
                    }
                }
                else
                {
                    // The test here is greater-than, while the matching C/D branch tests
                    // less-than, so G is chosen when bottom-left Y is above centre Y.
                    if (pseudoTouchY[3] > pseudoTouchY[1])
                    {
                        // G

                        // x increases going down
                        // y increases going left
                        if (DebugText) Console.WriteLine("=== Select Axes Style G\n");
                        finalSwapAxes = 1;
                        finalFlipX = 1;
                        finalFlipY = 1;
                    }
                    else
                    {
                        // H

                        // y increases going down
                        // x increases going left
                        if (DebugText) Console.WriteLine("=== Select Axes Style H\n");
                        finalSwapAxes = 0;
                        finalFlipX = 1;
                        finalFlipY = 1;
                    }
                }
            }
        }


        /// <summary>
        /// This reduces the samples gathered for one target to a single signal and a bin position,
        /// stored in slot t. It picks the X bin and the Y bin with the largest summed signal. The
        /// stored signal is the mean of the two bins' average readings.
        /// </summary>
        void processPseudoTouch(TargetID t)
        {
            int touchSum = 0;
            int indexMaxX = 0;
            int indexMaxY = 0;
            int touchMaxX = 0;
            int touchMaxY = 0;
            int xSamplesReference;
            int ySamplesReference;

            // Because the comparison is strict, the lowest index wins when two bins have equal
            // sums. If no bin has samples, both indexes stay 0.
            for (int i = 0; i < NUM_X_BINS; i++)
            {
                if (touchSamplesX[i] > 0)
                {
                    touchSum = touchSumX[i];
                    if (touchMaxX < touchSum)
                    {
                        touchMaxX = touchSum;
                        indexMaxX = i;
                    }
                }
            }

            for (int i = 0; i < NUM_Y_BINS; i++)
            {
                if (touchSamplesY[i] > 0)
                {
                    touchSum = touchSumY[i];
                    if (touchMaxY < touchSum)
                    {
                        touchMaxY = touchSum;
                        indexMaxY = i;
                    }
                }
            }

            // If no bin qualified, bin 0's sample count is 0 here, which the check below treats as
            // no touch.
            xSamplesReference = touchSamplesX[indexMaxX];
            ySamplesReference = touchSamplesY[indexMaxY];

            if ((xSamplesReference > 0)
                && (ySamplesReference > 0))
            {
                // The Y bin's average must be non-zero; otherwise slot t keeps whatever value it
                // held before.
                if (touchSumY[indexMaxY] / ySamplesReference > 0)
                {
                    // For example, an X bin sum of 3000 over 10 samples gives 300 and a Y bin sum
                    // of 2800 over 10 gives 280, so the signal is 290. Integer division rounds
                    // down at each step.
                    pseudoTouchSignal[(int)t] = ((touchMaxX / xSamplesReference) + (touchMaxY / ySamplesReference)) / 2;
                    pseudoTouchX[(int)t] = indexMaxX;
                    pseudoTouchY[(int)t] = indexMaxY;
                }
                else
                {
                    if (DebugText) Console.WriteLine(" === >>> ERROR - assume that there was no touch ! \n");
                }
            }
            else
            {
                if (DebugText) Console.WriteLine(" === >>> ERROR - assume that there was no touch ! \n");
            }

            if (DebugText) Console.WriteLine("====== Accumulate >>> T{0} Sig{1} X{2} Y{3} Target:{4}\n", (int)t, pseudoTouchSignal[(int)t], indexMaxX, indexMaxY, (int)t);
        }


        /// <summary>
        /// This paints the numbered circle for a target straight onto the form surface. For targets
        /// other than the centre it also draws an arrow from near the centre toward the circle.
        /// Nothing redraws it on Paint, so checkState clears the surface before showing a new
        /// target.
        /// </summary>
        private void drawTarget(TargetID t)
        {
            int ox = screen_cx;
            int oy = screen_cy;
            // The margin is a fifteenth of the smaller half-dimension. For example, 1920 by 1080
            // gives min(960, 540) / 15, which is 36, so corner circles sit 36 pixels in from each
            // edge with radius 35.
            int margin = Math.Min(ox, oy) / 15;  // for the circles
            int rad = margin - 1;       // radius
            int x, y;

            switch (t)
            {
                case TargetID.DUMMY:
                    return;

                case TargetID.CENTRE:
                    x = screen_w / 2;
                    y = screen_h / 2;
                    break;

                case TargetID.TOP_LEFT:
                    x = margin;
                    y = margin;
                    break;

                case TargetID.BOTTOM_LEFT:
                    x = margin;
                    y = screen_h - margin;
                    break;

                case TargetID.BOTTOM_RIGHT:
                    x = screen_w - margin;
                    y = screen_h - margin;
                    break;

                case TargetID.TOP_RIGHT:
                    x = screen_w - margin;
                    y = margin;
                    break;

                case TargetID.END_TARGET:
                default:
                    return;
            }

            // The Graphics, brush, pen and StringFormat created here are disposed by hand at the
            // end, so each early return has to happen before they exist.
            System.Drawing.Graphics g = this.CreateGraphics();
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // The circle is the square bounding box centred on the target point, and it is reused
            // below as the layout box for the number.
            System.Drawing.Rectangle circle = new System.Drawing.Rectangle(x - rad, y - rad, rad * 2, rad * 2);
            System.Drawing.SolidBrush blue = new SolidBrush(Color.Blue);
            g.FillEllipse(blue, circle);


            //
            // if target is NOT the centre then draw a direction indicator - an arrow
            //
            if (x != ox)
            {
                // This tests against the screen centre, so only the centre target skips the arrow,
                // and dx is non-zero whenever the division below runs.
                int dx = x - screen_cx;
                int dy = y - screen_cy;

                // The tail is placed 85 percent of the way from the centre to the target, and the
                // head is pulled back 3 percent from the target. For TOP_LEFT on 1920 by 1080, dx
                // is -924 and dy is -504, giving a tail at 175, 112 and a head at 63, 51, with
                // integer division rounding toward zero.
                ox += (dx * 85) / 100;
                oy += (dy * 85) / 100;
                x -= (dx * 3) / 100;
                y -= (dy * 3) / 100;

                PointF p1 = new System.Drawing.PointF(x, y);
                PointF p2 = new System.Drawing.PointF(ox, oy);

                Pen blue2 = new Pen(System.Drawing.Color.Blue, rad);
                blue2.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                blue2.EndCap = System.Drawing.Drawing2D.LineCap.Round;

                g.DrawLine(blue2, p1, p2);

                blue2.Color = System.Drawing.Color.White;
                blue2.Width = 1;
                g.DrawLine(blue2, p1, p2);


                // fill the arrow tail blue with a white border
                blue.Color = System.Drawing.Color.Blue;
                g.FillEllipse(blue, p2.X - 5, p2.Y - 5, 10, 10);
                g.DrawEllipse(blue2, p2.X - 5, p2.Y - 5, 10, 10);



                PointF ap, a1, a2;
                ap = a1 = a2 = p1;

                // Atan only covers a half-turn, so adding pi when dx is positive makes the angle
                // always point from the head back toward the centre. The two 10-pixel offsets
                // either side of it then form a barb that points at the target.
                double arrowAngle = Math.Atan((double)dy / (double)dx);
                if (dx > 0)
                    arrowAngle += Math.PI;


                // The same fixed angle is added on one side and subtracted on the other, so the
                // arrowhead is symmetric about the line.
                SizeF A1 = new System.Drawing.SizeF((float)(10.0 * Math.Cos(arrowAngle + 0.4487989505128276)), (float)(10.0 * Math.Sin(arrowAngle + 0.4487989505128276)));
                SizeF A2 = new System.Drawing.SizeF((float)(10.0 * Math.Cos(arrowAngle - 0.4487989505128276)), (float)(10.0 * Math.Sin(arrowAngle - 0.4487989505128276)));

                a1 += A1;
                a2 += A2;

                System.Drawing.PointF[] arrowhead = { ap, a1, a2 };
                g.FillPolygon(blue, arrowhead);
                g.DrawPolygon(blue2, arrowhead);
                blue2.Dispose();
            }


            // The brush is switched to white so the target number is drawn centred in white over
            // the blue circle.
            StringFormat strFormat = new StringFormat(StringFormatFlags.NoClip);
            strFormat.Alignment = System.Drawing.StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;
            blue.Color = System.Drawing.Color.White;
            g.DrawString(getTargetNum(t), fontLrg, blue, circle, strFormat);
            strFormat.Dispose();
            blue.Dispose();
            g.Dispose();

        }

        /// <summary>
        /// This writes the five computed settings to flash, bracketed by disabling flash writes
        /// before the sets and forcing a write after them, so all five are committed together.
        /// </summary>
        void applySettings()
        {
            TouchController.DisableFlashWrite();
            TouchController.SetFlashParam(1, finalTouchUpperThreshold);
            TouchController.SetFlashParam(5, finalPalmThreshold);
            TouchController.SetFlashParam(4, finalSwapAxes);
            TouchController.SetFlashParam(2, finalFlipX);
            TouchController.SetFlashParam(3, finalFlipY);

            TouchController.ForceFlashWrite();
        }

        /// <summary>
        /// The d format gives the enum's decimal value, so CENTRE shows as 1 and TOP_RIGHT as 5.
        /// </summary>
        string getTargetNum(TargetID t)
        {
            return Enum.Format(typeof(TargetID), t, "d").ToString();
        }

        // This is what the timer calls
        public void checkState()
        {
            int tempX;
            int tempY;

            // Avoid sending commands when the form is hidden
            if (!this.Visible)
                return;

            long millisec1 = DateTime.Now.Ticks / (10 * 1000);

            if (DebugText) Console.WriteLine("=== CHECKSTATE : " + millisec1 % 100000 + " @@ " + state + " PUT: " + pseudoUpperThreshold);

            // Each call runs one step of the current state; the stateSeconds checks below spread
            // preparation over several calls.
            switch (state)
            {
                case SetupGuideState.PREP_CONTROLLER:

                    // On the first call the panel is centred and shown, the touch limit is saved,
                    // factory settings are restored with that limit reapplied, and flash parameter
                    // 9 is saved and then set to 1.
                    if (stateSeconds == 0)
                    {
                        // For example, a 1024 by 768 form with the 600 by 300 panel gives X = 212
                        // and Y = 468 / 7, which is 66. Forms shorter than 700 use Y = 10.
                        tempX = (Size.Width - panel_GuidedSetup.Size.Width) / 2;

                        if (Size.Height >= 700)
                            tempY = (Size.Height - panel_GuidedSetup.Size.Height) / 7;
                        else
                            tempY = 10;

                        panel_GuidedSetup.Location = new System.Drawing.Point(tempX, tempY);
                        panel_GuidedSetup.Visible = true;
                        label_UserMessages.Visible = false;

                        using (Graphics gClear = CreateGraphics()) gClear.Clear(Color.White);  // in case target is NOT centre

                        label_UserMessages.Text = "Setting Factory Defaults\nand Equalizing Sensor\n\nDO NOT TOUCH THE SENSOR\n";
                        label_UserMessages.ForeColor = System.Drawing.Color.Red;
                        label_UserMessages.Visible = true;
                        label_HiddenMessages.Visible = false;

                        maxTouches = TouchController.GetFlashParam(8).Value;
                        TouchController_RestoreSettings_and_MaxTouches();

                        firstTouchModeSetting = TouchController.GetFlashParam(9).Value;
                        TouchController.DisableFlashWrite();
                        TouchController.SetFlashParam(9, 1);
                        TouchController.EnableFlashWrite();

                    }

                    // On the third call the baseline metrics and current thresholds are read, and
                    // the screen turns black while the sensor settles.
                    if (stateSeconds == 2)
                    {
                        firstTouchModeOffMetric = TouchController.GetStatusParam(249).Value;    //GETVAL     Status Parameter 249- FirstTouchModeOffMetric
                        firstTouchModeOnThreshold = TouchController.GetFlashParam(238).Value;   // GETVAL - Flash Parameter 238 - FirstTouchModeOnThreshold
                        firstTouchModeOffThreshold = TouchController.GetFlashParam(237).Value;  //GETVAL - Flash Parameter 237- FirstTouchModeOffThreshold


                        this.BackColor = System.Drawing.Color.Black;
                        panel_GuidedSetup.BackColor = System.Drawing.Color.Black;
                        label_UserMessages.BackColor = System.Drawing.Color.Black;

                    }

                    // On the fifth call the larger of the two off-metric readings is kept and
                    // parameter 9 is put back. The thresholds are raised if needed, the sensor is
                    // equalized, and flash parameter 1 is set to 999 before the screen returns to
                    // white.
                    if (stateSeconds == 4)
                    {
                        UInt16 tempFirstTouchOffMetric = TouchController.GetStatusParam(249).Value;    //GETVAL     Status Parameter 249- FirstTouchModeOffMetric
                        if (tempFirstTouchOffMetric > firstTouchModeOffMetric)
                            firstTouchModeOffMetric = tempFirstTouchOffMetric;

                        firstTouchModeOnMetricMaxValue = TouchController.GetStatusParam(228).Value; // GETVAL - Status Parameter 228 - MaxMetric


                        TouchController.DisableFlashWrite();
                        TouchController.SetFlashParam(9, firstTouchModeSetting);
                        TouchController.EnableFlashWrite();

                        // The candidate is the maximum on-metric plus 10, and it is written only
                        // if it exceeds the stored threshold, so the threshold never drops.
                        UInt16 temp = (UInt16)(firstTouchModeOnMetricMaxValue + firstTouchModeOnThresholdSafetyMargin);
                        if (temp > firstTouchModeOnThreshold)  //SETVAL Flash Parameter 238 - FirstTouchModeOnThreshold
                            TouchController.SetFlashParam(238, temp);

                        // For example, an off-metric of 50 times 1.4 gives 70, which is written
                        // only if it is above the stored off-threshold.
                        temp = (UInt16)((float)firstTouchModeOffMetric * firstTouchModeOffThresholdSafetyMargin);
                        if (temp > firstTouchModeOffThreshold)   //SETVAL - Flash Parameter 237- FirstTouchModeOffThreshold
                            TouchController.SetFlashParam(237, temp);

                        TouchController.ForceEqualization();

                        wipeTouchSamples();


                        TouchController.DisableFlashWrite();
                        TouchController.SetFlashParam(1, 999);       // Should be beyond the maximum of the controller range
                        TouchController.EnableFlashWrite();

                        this.BackColor = System.Drawing.Color.White;
                        panel_GuidedSetup.BackColor = System.Drawing.Color.White;
                        label_UserMessages.BackColor = System.Drawing.Color.White;
                    }

                    // On the sixth call the cell type needed by the estimate functions is fixed,
                    // and the guide moves to the first target with empty accumulators.
                    if (++stateSeconds >= 6)
                    {
                        getCellType();

                        UInt16 adc0a = TouchController.GetStatusParam(225).Value;
                        UInt16 adc0b = TouchController.GetStatusParam(224).Value;

                        state = SetupGuideState.GET_TOUCH;
                        wipeTouchSamples();
                        stateSeconds = 0;
                    }
                    break;

                case SetupGuideState.GET_TOUCH:

                    // On entry, and again after each retry resets stateSeconds, the old drawing is
                    // cleared, the instructions are set and the current target is drawn.
                    if (stateSeconds == 0)
                    {
                        label_UserMessages.Visible = false;

                        using (Graphics gClear = CreateGraphics()) gClear.Clear(Color.White);  // in case target is NOT centre

                        if (target == TargetID.CENTRE)
                        {
                            label_UserMessages.Text = "Place your finger on target " + getTargetNum(target) + "\n and do not remove it\n\n";
                        }
                        else
                        {
                            label_UserMessages.Text = "Move a finger along the arrow to \ntarget " + getTargetNum(target) + " and hold it on the number\n\n";
                        }

                        label_UserMessages.Text += "Only one finger should be in\ncontact with the sensor\n";

                        label_UserMessages.ForeColor = System.Drawing.Color.Blue;
                        label_UserMessages.Visible = true;
                      
                        // For Production Test - take away distractions from the user 
                        //  and place a message in a good visible place :
                        if (Customizations.Customization == Customizations.ID.PRODUCTION_TEST)
                        {
                            label_HiddenMessages.Text = "***REMEMBER TO TOUCH INSIDE THE ACTIVE AREA "
                                + "OF THE SENSOR FOR ALL FIVE POINTS DISPLAYED ON THE SCREEN***";

                            tempX = (screen_w - label_HiddenMessages.Size.Width) / 2;
                            tempY = panel_GuidedSetup.Location.Y + panel_GuidedSetup.Size.Height;

                            label_HiddenMessages.Location = new System.Drawing.Point(tempX, tempY);
                            label_HiddenMessages.Visible = true;
                        }

                        drawTarget(target);             // shows the target where to put the finger
                    }

                    // Ten qualifying samples complete the target. Advancing the enum moves CENTRE
                    // to TOP_LEFT and so on, and TOP_RIGHT moves to END_TARGET, which
                    // RELEASE_TOUCH then sees as the end.
                    if (touchSamplesValid >= 10)
                    {
                        processPseudoTouch(target);

                        state = SetupGuideState.RELEASE_TOUCH;
                        wipeTouchSamples();
                        stateSeconds = 0;

                        target = target + 1;
                    }
                    else
                    {
                        // After five calls without ten samples, the window restarts. This branch
                        // only runs with fewer than 10 samples, so each such window lowers the
                        // threshold by 10 and discards what was gathered.
                        if (++stateSeconds >= 5)
                        {
                            if (touchSamplesValid < 20)
                            {
                                // Drop Threshold and Retry
                                pseudoUpperThreshold -= 10;

                                if (DebugText) Console.WriteLine("=== !! Dropping PUT:{0} !! TSV:{1}\n", pseudoUpperThreshold, touchSamplesValid);

                                wipeTouchSamples();

                                retryCount += 1;
                                // retryCount is only reset by initialiseData, so the ten allowed
                                // retries are shared by all five targets. After ten, the threshold
                                // has fallen from 120 to 20 and the guide fails.
                                if (retryCount >= 10)
                                {
                                    state = SetupGuideState.FAILED_NO_TOUCH;
                                }
                            }

                            stateSeconds = 0;
                        }
                    }
                    break;

                case SetupGuideState.RELEASE_TOUCH:

                    // On entry the target is cleared and the release prompt shown; the wipe here
                    // starts the count of low-signal samples fresh.
                    if (stateSeconds == 0)
                    {
                        label_UserMessages.Visible = false;
                        label_HiddenMessages.Visible = false;

                        using (Graphics gClear = CreateGraphics()) gClear.Clear(Color.White);  // to remove the target circle

                        label_UserMessages.Text = "REMOVE FINGER FROM SENSOR";
                        label_UserMessages.ForeColor = System.Drawing.Color.Red;

                        label_UserMessages.Visible = true;
                        wipeTouchSamples();
                    }

                    // The user has nine calls to lift the finger. A release is accepted from the
                    // second call on, once five readings of status 0 below 50 have been collected.
                    stateSeconds++;

                    if (stateSeconds >= 10)
                    {
                        state = SetupGuideState.FAILED_NO_RELEASE;
                        stateSeconds = 0;
                    }
                    else
                    {
                        if (stateSeconds >= 2)
                        {
                            // target was already advanced in GET_TOUCH, so reaching END_TARGET
                            // here means all five targets are done.
                            if (touchSamplesValid >= 5)
                            {
                                // only release touch when some release signal is available

                                if (target <= TargetID.TOP_RIGHT)
                                {
                                    state = SetupGuideState.GET_TOUCH;
                                    wipeTouchSamples();
                                }
                                else
                                {
                                    state = SetupGuideState.FINISHED;
                                }

                                stateSeconds = 0;
                            }
                        }
                    }
                    break;

                case SetupGuideState.FINISHED:

                    if (stateSeconds == 0)
                    {
                        label_UserMessages.Visible = false;

                        using (Graphics gClear = CreateGraphics()) gClear.Clear(Color.White);  // in case target is NOT centre

                        // Settings are computed and written once, then startExitStateMachine moves
                        // to a state checkState ignores, so this block does not repeat.
                        processData();
                        applySettings();

                        label_UserMessages.ForeColor = System.Drawing.Color.Blue;
                        label_UserMessages.Text = "Basic Setup Complete\n\nUpdating controller ...";
                        label_UserMessages.Visible = true;

                        startExitStateMachine();
                    }
                    break;


                // The failure states show their message and restore the controller once.
                // stateSeconds then cycles 1, 2, 3 and back to 1, so it never returns to 0 and the
                // block is not repeated.
                case SetupGuideState.FAILED_NO_TOUCH:

                    if (stateSeconds == 0)
                    {
                        label_UserMessages.Visible = false;
                        using (Graphics gClear = panel_GuidedSetup.CreateGraphics()) gClear.Clear(System.Drawing.Color.White);

                        label_UserMessages.Text = "ERROR. Unable to detect touch\n\n Please see Integration Manual\n\nPress \"ESC\" key to exit";
                        label_UserMessages.ForeColor = System.Drawing.Color.Red;

                        label_UserMessages.Visible = true;

                        TouchController_RestoreSettings_and_MaxTouches();
                    }

                    if (++stateSeconds >= 4)
                    {
                        stateSeconds = 1;
                    }
                    break;

                case SetupGuideState.FAILED_NO_RELEASE:

                    if (stateSeconds == 0)
                    {
                        label_UserMessages.Visible = false;

                        using (Graphics gClear = panel_GuidedSetup.CreateGraphics()) gClear.Clear(System.Drawing.Color.White);
                        label_UserMessages.Text = "ERROR. Unable to confirm touch removal"
                            + "\n\nProbable noise issue\n\nPress \"ESC\" key to exit";
                        label_UserMessages.ForeColor = System.Drawing.Color.Red;

                        label_UserMessages.Visible = true;

                        TouchController_RestoreSettings_and_MaxTouches();
                    }

                    if (++stateSeconds >= 4)
                    {
                        stateSeconds = 1;      // default state which stop further processing here
                    }
                    break;

                // Unlike the other failures, this state does not restore factory settings itself;
                // exitForm does that when Escape is pressed.
                case SetupGuideState.FAILED_COMMS_ERROR:

                    if (stateSeconds == 0)
                    {
                        using (Graphics gClear = panel_GuidedSetup.CreateGraphics()) gClear.Clear(System.Drawing.Color.White);

                        label_UserMessages.Text = "ERROR. Unexpected Fault\n\nPress \"ESC\" key to exit";
                        label_UserMessages.ForeColor = System.Drawing.Color.Red;

                        label_UserMessages.Visible = true;
                    }

                    if (++stateSeconds >= 4)
                    {
                        stateSeconds = 1;      // default state which stop further processing here
                    }
                    break;
            }
        }


        /// <summary>
        /// This hands control from checkState to the 100 ms exit timer by starting it in phase 1
        /// and moving the state to RUNNING_EXIT_STATE_MACHINE.
        /// </summary>
        private void startExitStateMachine()
        {
            timer_ExitStateMachineTimer.Enabled = true;

            timer_ExitStateMachineTimer.Interval = 100;
            // A Tick handler is added on every call, so each call adds another subscription.
            timer_ExitStateMachineTimer.Tick += new EventHandler(timer_runExitStateMachine);

            exitStateMachine = 1;

            state = SetupGuideState.RUNNING_EXIT_STATE_MACHINE;
        }


        /// <summary>
        /// The exit timer runs in two phases. Phase 1 shows the completion message after 30 ticks,
        /// about 3 seconds. Phase 2 closes the form once status parameter 2 has read above zero for
        /// 20 ticks in a row, about 2 seconds.
        /// </summary>
        private void timer_runExitStateMachine(Object sender, EventArgs e)
        {
            Bratetor.Comms.ZXYController.StatusParameter tempParam;

            exitCounter_100ms++;

            switch (exitStateMachine)
            {
                case 1:
                    if (exitCounter_100ms >= 30)
                    {
                        label_UserMessages.ForeColor = System.Drawing.Color.Blue;
                        label_UserMessages.Text = "Basic Setup Complete\n\nController has been updated\n\nPress \"ESC\" key or touch and hold to exit";
                        label_UserMessages.Visible = true;

                        exitCounter_100ms = 0;
                        exitStateMachine++;
                    }
                    break;

                // A zero reading or a missing parameter resets the counter, so the touch has to be
                // held without a break for the full 20 ticks.
                case 2:
                    tempParam = TouchController.GetStatusParam(2);

                    if (tempParam != null)
                    {
                        if (tempParam.Value > 0)                 // what touches?
                        {
                            if (exitCounter_100ms >= 20)
                            {
                                timer_ExitStateMachineTimer.Enabled = false;
                                exitForm();
                            }
                        }
                        else
                        {
                            exitCounter_100ms = 0;
                        }
                    }
                    else
                        exitCounter_100ms = 0;
                    break;
            }
        }



        /// <summary>
        /// This closes the form. Unless setup finished, it first restores factory settings so the
        /// controller does not keep the temporary changes made during setup.
        /// </summary>
        private void exitForm()
        {
            if ((state != SetupGuideState.FINISHED)
                && (state != SetupGuideState.RUNNING_EXIT_STATE_MACHINE))
            {
                TouchController_RestoreSettings_and_MaxTouches();
            }

            Close();
        }


        /// <summary>
        /// A factory restore would reset the touch limit, so the value read from flash parameter 8
        /// at preparation is written back. Before that read, the default of 10 is used.
        /// </summary>
        private void TouchController_RestoreSettings_and_MaxTouches()
        {
            TouchController.RestoreFactorySettings();
            TouchController.SetFlashParam(8, maxTouches);
        }


        /// <summary>
        /// Escape leaves the guide from any state through exitForm.
        /// </summary>
        public void GuidedSetupForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                exitForm();
            }
        }




        /// <summary>
        /// This jumps straight to the comms failure and runs checkState at once, so the error shows
        /// without waiting for the next call, provided the form is visible.
        /// </summary>
        public void commsError()
        {
            state = SetupGuideState.FAILED_COMMS_ERROR;
            stateSeconds = 0;
        
            checkState();
        }

        /// <summary>
        /// This polls the controller and adds to the accumulators for the current state. In
        /// GET_TOUCH it bins each reading above the threshold by position. In RELEASE_TOUCH it
        /// counts readings below 50. Other states read nothing.
        /// </summary>
        internal void sampleTouchData()
        {
            // Avoid sending commands to the controller if the form is hidden.
            if (!this.Visible)
                return;

            if (state == SetupGuideState.GET_TOUCH)
            {
                // Only readings above pseudoUpperThreshold count, so lowering it in GET_TOUCH lets
                // weaker touches qualify.
                ushort signal = TouchController.GetStatusParam(224).Value;              // Status Parameter 224 - MetricBGND0A
                if (signal > pseudoUpperThreshold)
                {
                    ushort x = TouchController.GetStatusParam(227).Value;               // Status Parameter 227 - SamplesX
                    ushort y = TouchController.GetStatusParam(226).Value;               // Status Parameter 226 - SamplesY

                    touchSamplesValid += 1;

                    // The raw positions are scaled to bin indexes; for example, X 1020 goes to bin
                    // 20 and Y 850 goes to bin 10.
                    x /= 51;
                    y /= 85;

                    touchSumX[x] += signal;
                    touchSamplesX[x] += 1;
                    if (touchMinX[x] > signal)
                        touchMinX[x] = signal;

                    touchSumY[y] += signal;
                    touchSamplesY[y] += 1;
                    if (touchMinY[y] > signal)
                        touchMinY[y] = signal;

                    if (DebugText) Console.WriteLine("=== SAMPLE >>> x:{0} y:{1} min:{2} - numValid={3}\n", x, y, signal, touchSamplesValid);
                }
            }

            if (state == SetupGuideState.RELEASE_TOUCH)
            {
                ushort threshold = 50;
                ushort signal = TouchController.GetStatusParam(0).Value;            //GETVAL Status parameter 0 - Metric0A

                // Each low reading adds one to the count, and RELEASE_TOUCH needs five of them to
                // accept a release.
                if (signal < threshold)
                    touchSamplesValid += 1;

                if (DebugText) Console.WriteLine("=== SAMPLE releases - numValid={0}\n", touchSamplesValid);
            }
        }

    }
}
