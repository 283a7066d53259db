/*
 * Draws a live bar graph of per-wire signal levels for a touch sensor, with X wires as vertical
 * bars hanging from the top and Y wires as horizontal bars from the left. Callers push new
 * readings through UpdateWireLevelsGraphic, which stores them, records each axis peak into a
 * moving average and asks for a repaint. OnPaint then maps the stored arrays through the rotation
 * delegate chosen by Rotate, draws bars, threshold lines, an optional trail of peak positions and
 * a summary box. Wire counts and control size feed RecalculateWirePositions, which fills the
 * pixel-location arrays that OnPaint indexes. Under one build customization it also shows a
 * checkbox that appends each update to a CSV file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO;

namespace Bratetor.Widgets
{
    public class WireLevelDisplay : Panel
    {
        private const bool showFilteredMaxs = true;
        /// <summary>
        /// Window size, in updates, of both peak moving averages.
        /// </summary>
        private const int MaxWireAvgCount = 20;
        /// <summary>
        /// Shown as the "Rate" entry of the summary text only when non-zero.
        /// </summary>
        public ushort FPS { get; set; }

        /// <summary>
        /// The X_ offsets are vertical pixel positions: X wires are drawn as vertical bars, so
        /// their index row, value row and bar start are placed down the Y axis.
        /// </summary>
        private const byte X_WIRE_INDEX_TEXT_OFFSET = 30;
        private const byte X_WIRE_VALUE_TEXT_OFFSET = 50;
        private const byte X_WIRE_VALUE_DRAW_OFFSET = 70;

        /// <summary>
        /// The Y_ offsets are horizontal pixel positions, mirroring the X_ ones for the horizontal
        /// Y-wire bars.
        /// </summary>
        private const byte Y_WIRE_INDEX_TEXT_OFFSET = 25;
        private const byte Y_WIRE_VALUE_TEXT_OFFSET = 50;
        private const byte Y_WIRE_VALUE_DRAW_OFFSET = 65;

        /// <summary>
        /// Holds the Graphics of the paint in progress; it is only valid inside OnPaint.
        /// </summary>
        private Graphics g;

        public enum VerticalWiresPosition :int
        {
            Top,
            Bottom
        }
        /// <summary>
        /// When Bottom, OnPaint flips the drawing vertically so bars grow upward from the bottom
        /// edge.
        /// </summary>
        private VerticalWiresPosition wirePositionsV;
        public VerticalWiresPosition WirePositionsVertical
        {
            get
            {
                return wirePositionsV;
            }
            set
            {
                wirePositionsV = value;
            }
        }

        public enum HorizontalWiresPosition : int
        {
            Left,
            Right
        }
        /// <summary>
        /// Stored and exposed, but not read by any drawing code here.
        /// </summary>
        private HorizontalWiresPosition wirePositionsH;
        public HorizontalWiresPosition WirePositionsHorizontal
        {
            get
            {
                return wirePositionsH;
            }
            set
            {
                wirePositionsH = value;
            }
        }

        private ushort numberOfWiresX;
        public ushort NumberOfWiresX
        {
            get
            {
                return numberOfWiresX;
            }
            set
            {
                // Replacing the count discards the stored readings and reallocates the location
                // and rotated arrays to the new length before positions are recomputed.
                numberOfWiresX = value;
                xWires = new ushort[numberOfWiresX];
                xWireLocations = new int[numberOfWiresX];
                xWiresRotated = new ushort[numberOfWiresX];
                RecalculateWirePositions();
            }
        }

        private ushort numberOfWiresY;
        public ushort NumberOfWiresY
        {
            get
            {
                return numberOfWiresY;
            }
            set
            {
                numberOfWiresY = value;
                yWires = new ushort[numberOfWiresY];
                yWireLocations = new int[numberOfWiresY];
                yWiresRotated = new ushort[numberOfWiresY];
                RecalculateWirePositions();
            }
        }
        /// <summary>
        /// One wire count for both axes (the ZXY100 tool gives only its X count).
        /// </summary>
        public int NumberOfWires
        {
            // Returns the X count only; the setter writes the same value to both axes.
            get { return numberOfWiresX; }
            set
            {
                NumberOfWiresX = (ushort)value;
                NumberOfWiresY = (ushort)value;
            }
        }

        public bool ShowWireIndexes { get; set; }
        public bool ShowDataValues { get; set; }

        private ushort[] xWires;
        private ushort[] yWires;
        private ushort[] xWiresRotated;
        private ushort[] yWiresRotated;
        private float xWireDivisionSize = 1.0f;
        private float yWireDivisionSize = 1.0f;

        /// <summary>
        /// Pixel centre of each X wire, filled by RecalculateWirePositions; OnPaint reads one entry
        /// per rotated X value, so it must be at least that long.
        /// </summary>
        public int[] xWireLocations;
        public int[] yWireLocations;

        /// <summary>
        /// Largest raw X value of the latest update, computed in UpdateWireLevelsGraphic and shown
        /// zero-padded to three digits.
        /// </summary>
        public int XPeak;
        public int YPeak;
        MovingAverage mvAvgXPeak, mvAvgYPeak;
        /// <summary>
        /// Counts paints; starting at 10 makes the first paint refresh the average text.
        /// </summary>
        private int avgUpdateInterval = 10;

        /// <summary>
        /// These two flags act as a hysteresis pair driven by the X-wire maximum; starting with
        /// lowerThresholdBroken set means the display begins in the released state.
        /// </summary>
        private bool upperThresholdBroken = false;
        private bool lowerThresholdBroken = true;
        private bool toggleThresholdBolding = false;

        private Pen xWirePen, yWirePen, lowerThresholdPen, upperThresholdPen, axisPen;
        private int wireThickness = 1;
        private int thresholdLineThickness = 1;
        private ushort lowerThreshold, upperThreshold;

        private Pen pressurePen;
        /// <summary>
        /// True until a frame above the lower threshold is seen; it makes the next trail start from
        /// the current peak instead of stale points.
        /// </summary>
        private bool firstTouch = true;
        private int pressureHistoryLength;
        private bool adjustGraphData;
        /// <summary>
        /// Ring of the most recent peak positions, oldest first; resized by PressureHistoryLength.
        /// </summary>
        private Point[] PointHistory_X;
        private Point[] PointHistory_Y;
        private Point MaxPoint_X = new Point();
        private Point MaxPoint_Y = new Point();

        private Font textFont = new Font("Courier", 9);
        private Font titleFont = new Font("Courier", 10, FontStyle.Bold);

        private delegate void rotateDelegateType();
        /// <summary>
        /// Chosen by Rotate and called at the start of every paint to fill the rotated arrays from
        /// the raw ones.
        /// </summary>
        private rotateDelegateType rotateWireValuesFunc;
        private ScreenOrientation rotate;

        /// <summary>
        /// Created lazily inside OnPaint, and only for the UnlockV12Semi customization; logging in
        /// UpdateWireLevelsGraphic is skipped while it is null.
        /// </summary>
        private CheckBox checkBox_LogData;
        private bool bLoggingEnabled = false;
        /// <summary>
        /// Set when logging starts and cleared when the box is unchecked, so each checked period
        /// writes a new file.
        /// </summary>
        private string logFileName = "";

        public WireLevelDisplay(ushort newNumberOfWiresX, ushort newNumberOfWiresY)
        {
            // The default rotation copies values unchanged.
            rotateWireValuesFunc = new rotateDelegateType(this.rotate0);
            mvAvgXPeak = new MovingAverage(MaxWireAvgCount);
            mvAvgYPeak = new MovingAverage(MaxWireAvgCount);
            this.Resize += new EventHandler(wireLevelDisplay_Resize);
            // These setters allocate the wire and location arrays, so they must run before
            // anything that paints.
            NumberOfWiresX = newNumberOfWiresX;
            NumberOfWiresY = newNumberOfWiresY;
            this.FPS = 0;
            // Reallocated again here although the count setters already did so; the result is the
            // same length.
            this.xWiresRotated = new ushort[newNumberOfWiresX];
            this.yWiresRotated = new ushort[newNumberOfWiresY];
            this.BorderStyle = BorderStyle.FixedSingle;

            // Squares the control to its current height.
            this.Width = this.Height;

            // Setting each colour builds its pen; the colour getters read those pens, so the pens
            // must exist before any getter, such as the ones used in ThresholdLineThickness and
            // WireThickness, runs.
            this.XWireColor = Color.Black;
            this.YWireColor = Color.Black;

            this.LowerThresholdColor = Color.Orange;
            this.UpperThresholdColor = Color.Red;

            this.PressureHistoryColor = Color.YellowGreen;
            // Zero disables the peak trail and gives empty history arrays.
            this.PressureHistoryLength = 0;
            // With these styles all drawing happens in OnPaint into a back buffer, so each repaint
            // replaces the whole image.
            this.SetStyle(ControlStyles.UserPaint |
                          ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.DoubleBuffer,
                          true);
        }

        public void RecalculateWirePositions()
        {
            // Nothing to place until both axes have arrays.
            if (xWires == null || yWires == null)
            {
                return;
            }
            // Nine tenths of the width left after a 40 px margin is split evenly between the X
            // wires; each wire sits at the centre of its slot, shifted right by 75 px. For width
            // 440 and 16 wires the slot is 400 * 9 / 160 = 22.5, so wire 0 is at 75 + 11 = 86 and
            // wire 1 at 75 + 33 = 108.
            xWireDivisionSize = (this.Width - 40) * 9f / (((float)xWires.Length) * 10);
            for (int i = 0; i < xWires.Length; ++i)
            {
                float offset = (xWireDivisionSize * (float)i + xWireDivisionSize / 2f);
                xWireLocations[i] = 75 + (int)offset;
            }

            // The same split for Y wires uses the height less 80 px and starts 80 px down; height
            // 480 with 16 wires also gives 22.5 px slots, so wire 0 is at 80 + 11 = 91.
            yWireDivisionSize = (this.Height - 80) * 9f / (((float)yWires.Length) * 10);
            for (int i = 0; i < yWires.Length; ++i)
            {
                float offset = (yWireDivisionSize * (float)i + yWireDivisionSize / 2f);
                yWireLocations[i] = 80 + (int)offset;
            }
        }

        /// <summary>
        /// No rotation: each axis keeps its own values in the same order.
        /// </summary>
        private void rotate0()
        {
            Array.Copy(xWires, xWiresRotated, xWires.Length);
            Array.Copy(yWires, yWiresRotated, yWires.Length);
        }
        /// <summary>
        /// Swaps axes: the new X values are the Y values reversed and the new Y values are the X
        /// values. With X = [1,2,3] and Y = [4,5,6] this gives X = [6,5,4] and Y = [1,2,3]. Copies
        /// are cut to the shorter length, and Reverse turns the whole destination array, including
        /// any entries not copied.
        /// </summary>
        private void rotate90()
        {
            Array.Copy(yWires, xWiresRotated, Math.Min(yWires.Length, xWiresRotated.Length));
            Array.Reverse(xWiresRotated);
            Array.Copy(xWires, yWiresRotated, Math.Min(xWires.Length, yWiresRotated.Length));
        }

        /// <summary>
        /// Keeps each axis but reverses its order: X = [1,2,3], Y = [4,5,6] become X = [3,2,1], Y =
        /// [6,5,4].
        /// </summary>
        private void rotate180()
        {
            Array.Copy(xWires, xWiresRotated, xWires.Length);
            Array.Reverse(xWiresRotated);
            Array.Copy(yWires, yWiresRotated, yWires.Length);
            Array.Reverse(yWiresRotated);
        }

        /// <summary>
        /// Swaps axes and reverses the new Y values: X = [1,2,3], Y = [4,5,6] become X = [4,5,6], Y
        /// = [3,2,1].
        /// </summary>
        private void rotate270()
        {
            Array.Copy(yWires, xWiresRotated, Math.Min(yWires.Length, xWiresRotated.Length));
            Array.Copy(xWires, yWiresRotated, Math.Min(xWires.Length, yWiresRotated.Length));
            Array.Reverse(yWiresRotated);
        }

        /// <summary>
        /// Writes the raw arrays, then runs the current rotation and writes the rotated ones to the
        /// console; calling it also refreshes the rotated arrays.
        /// </summary>
        private void rotateFuncPrint()
        {
            Console.Write(String.Join(",", xWires) + " - ");
            Console.WriteLine(String.Join(",", yWires));
            if (rotateWireValuesFunc != null)
            {
                rotateWireValuesFunc();
                Console.Write(String.Join(",", xWiresRotated) + " = ");
                Console.WriteLine(String.Join(",", yWiresRotated) + "\n");
            }
        }

        public ScreenOrientation Rotate
        {
            get
            {
                return rotate;
            }
            set
            {
                rotate = value;
                // Values other than the four angles keep the previous rotation delegate while
                // still storing the new value.
                switch (rotate)
                {
                    case ScreenOrientation.Angle0:
                        this.rotateWireValuesFunc = new rotateDelegateType(this.rotate0);
                        break;
                    case ScreenOrientation.Angle90:
                        this.rotateWireValuesFunc = new rotateDelegateType(this.rotate90);
                        break;
                    case ScreenOrientation.Angle180:
                        this.rotateWireValuesFunc = new rotateDelegateType(this.rotate180);
                        break;
                    case ScreenOrientation.Angle270:
                        this.rotateWireValuesFunc = new rotateDelegateType(this.rotate270);
                        break;
                    default:
                        break;
                }
            }
        }

        public int ThresholdLineThickness
        {
            get
            {
                return this.thresholdLineThickness;
            }
            set
            {
                this.thresholdLineThickness = value;
                // Reassigning each colour to itself rebuilds the threshold pens with the new
                // width.
                this.UpperThresholdColor = this.UpperThresholdColor;
                this.LowerThresholdColor = this.LowerThresholdColor;
            }
        }

        public bool ToggleThresholdBolding
        {
            get
            {
                return this.toggleThresholdBolding;
            }
            set
            {
                this.toggleThresholdBolding = value;
            }
        }

        /// <summary>
        /// Reports only the upper flag, which stays set from the moment the maximum exceeds
        /// UpperThreshold until it drops below LowerThreshold.
        /// </summary>
        public bool ThresholdBroken
        {
            get
            {
                return this.upperThresholdBroken;
            }
        }

        /// <summary>
        /// When true, each axis is drawn relative to its own smallest value, so a common baseline
        /// offset is removed from the bars.
        /// </summary>
        public bool AdjustGraphData
        {
            get
            {
                return this.adjustGraphData;
            }
            set
            {
                this.adjustGraphData = value;
            }
        }

        public int PressureHistoryLength
        {
            get
            {
                return this.pressureHistoryLength;
            }
            set
            {
                // Reallocating the trail arrays drops earlier trail points; firstTouch is not
                // reset here.
                this.pressureHistoryLength = value;
                PointHistory_X = new Point[pressureHistoryLength];
                PointHistory_Y = new Point[pressureHistoryLength];
            }
        }

        public Color PressureHistoryColor
        {
            get
            {
                return this.pressurePen.Color;
            }
            set
            {
                this.pressurePen = new Pen(value, 1f);
                this.Invalidate();
            }
        }


        public ushort LowerThreshold
        {
            get
            {
                return lowerThreshold;
            }
            set
            {
                lowerThreshold = value;
                this.Invalidate();
            }
        }

        public ushort UpperThreshold
        {
            get
            {
                return upperThreshold;
            }
            set
            {
                upperThreshold = value;
                this.Invalidate();
            }

        }

        public Color LowerThresholdColor
        {
            get
            {
                return lowerThresholdPen.Color;
            }
            set
            {
                this.lowerThresholdPen = new Pen(value, ThresholdLineThickness);
                // OnPaint overwrites this dash style on every frame when thresholds are drawn.
                lowerThresholdPen.DashStyle = DashStyle.Dot;
                this.Invalidate();
            }
        }

        public Color UpperThresholdColor
        {
            get
            {
                return upperThresholdPen.Color;
            }
            set
            {
                this.upperThresholdPen = new Pen(value, ThresholdLineThickness);
                this.Invalidate();
            }

        }

        public int WireThickness
        {
            get
            {
                return this.wireThickness;
            }
            set
            {
                // Zero or negative widths are ignored and the old width stays.
                if (value > 0)
                {
                    this.wireThickness = value;
                    // Reassigning the colours rebuilds both wire pens at the new width.
                    this.XWireColor = this.XWireColor;
                    this.YWireColor = this.YWireColor;
                }
            }
        }
        public Color XWireColor
        {
            get
            {
                return xWirePen.Color;
            }
            set
            {
                xWirePen = new Pen(value, wireThickness);
            }
        }

        public Color YWireColor
        {
            get
            {
                return yWirePen.Color;
            }
            set
            {
                yWirePen = new Pen(value, wireThickness);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // Kept in a field for use across the rest of this paint only.
            g = pe.Graphics;
            if (axisPen == null)
                axisPen = new Pen(Color.Black);

            // The matrix maps y to Height - 2 - y, mirroring everything drawn below, text
            // included, so the top-anchored layout appears anchored at the bottom.
            if (VerticalWiresPosition.Bottom == wirePositionsV)
                g.Transform = new Matrix(1, 0, 0, -1, 0, this.Height - 2); //flip top/bottom if necessary
            else
                g.ResetTransform();
            g.Clear(this.BackColor);

            // Rotation runs before any drawing so all following code reads only the rotated
            // arrays.
            rotateWireValuesFunc();

            // Pixels per reading unit, so a reading of 255 spans the full height or width; with
            // height 510 a value of 100 draws a bar 200 px long.
            float hTickCount = this.Height / 255f;
            float wTickCount = this.Width / 255f;

            ushort maxWire = 0;
            ushort xMin = 0;
            // With AdjustGraphData off xMin stays 0; on, it becomes the smallest X value, so
            // readings [40, 90, 60] draw as 0, 50 and 20 units.
            if (xWiresRotated != null)
            {
                if (adjustGraphData)
                {
                    xMin = ushort.MaxValue;
                    for (int i = 0; i < xWiresRotated.Length; i++)
                    {
                        if (xWiresRotated[i] < xMin)
                            xMin = xWiresRotated[i];
                    }
                }
                g.DrawString("X-Axis Wires", titleFont, Brushes.Blue, new PointF(xWireLocations[0], 1));
                StringFormat strFormat = new StringFormat(StringFormatFlags.DirectionVertical);
                strFormat.Alignment = StringAlignment.Center;
                for (int i = 0; i < xWiresRotated.Length; ++i)
                {
                    int xLocation = xWireLocations[i];
                    string xLabel = (i + 1).ToString();
                    // Above 40 wires only every fourth wire gets its number and the rest get a
                    // dot; with 48 wires labels read 4, 8, up to 48.
                    if (xWiresRotated.Length > 40 && ((i + 1) % 4) > 0)
                    {
                        xLabel = "•";
                    }
                    if (ShowWireIndexes)
                        g.DrawString(xLabel, textFont, Brushes.Blue, new PointF(xLocation - 2, X_WIRE_INDEX_TEXT_OFFSET), strFormat);
                    if (ShowDataValues)
                        g.DrawString(xWiresRotated[i].ToString(""), textFont, Brushes.Green, new PointF(xLocation - 2, X_WIRE_VALUE_TEXT_OFFSET), strFormat);
                    // Zero readings draw no bar; the bar is offset right by the pen width from the
                    // wire centre and grows downward from the value-drawing row.
                    if (xWiresRotated[i] > 0)
                    {
                        g.DrawLine(xWirePen, xLocation + wireThickness, X_WIRE_VALUE_DRAW_OFFSET, xLocation + wireThickness, X_WIRE_VALUE_DRAW_OFFSET + hTickCount * ((float)xWiresRotated[i] - xMin)); //scale to min values
                    }
                    // Strict comparison keeps the first wire among equal maxima, and since maxWire
                    // starts at 0 an all-zero frame leaves MaxPoint_X at its previous position.
                    if (xWiresRotated[i] > maxWire)
                    {
                        maxWire = xWiresRotated[i];
                        MaxPoint_X.X = xLocation + wireThickness;
                        MaxPoint_X.Y = (int)(X_WIRE_VALUE_DRAW_OFFSET + hTickCount * ((float)xWiresRotated[i] - xMin));
                    }
                }
            }

            ushort yMaxWire = 0;
            if (yWiresRotated != null)
            {
                ushort yMin = 0;
                if (adjustGraphData)
                {
                    yMin = ushort.MaxValue;
                    for (int i = 0; i < yWiresRotated.Length; i++)
                    {
                        if (yWiresRotated[i] < yMin)
                            yMin = yWiresRotated[i];
                    }
                }
                // The title is drawn vertically down the left edge, after which the flag is
                // cleared so the per-wire labels read horizontally.
                StringFormat strFormat = new StringFormat(StringFormatFlags.DirectionVertical);
                g.DrawString("Y-Axis Wires", titleFont, Brushes.Blue, new PointF(1, 3 + yWireLocations[0]), strFormat);
                strFormat.Alignment = StringAlignment.Center;
                strFormat.FormatFlags &= ~StringFormatFlags.DirectionVertical; //now no longer vertical
                for (int i = 0; i < yWiresRotated.Length; ++i)
                {
                    int yLocation = yWireLocations[i];
                    string yLabel = (i + 1).ToString();
                    if (yWiresRotated.Length > 40 && ((i + 1) % 4) > 0)
                    {
                        yLabel = "•";
                    }
                    if (ShowWireIndexes)
                        g.DrawString(yLabel, textFont, Brushes.Blue, new PointF(Y_WIRE_INDEX_TEXT_OFFSET, yLocation - 2), strFormat);
                    if (ShowDataValues)
                        g.DrawString(yWiresRotated[i].ToString(""), textFont, Brushes.Green, new PointF(Y_WIRE_VALUE_TEXT_OFFSET, yLocation - 2), strFormat);
                    if (yWiresRotated[i] > 0)
                    {
                        // Y bars mirror the X bars, growing right from Y_WIRE_VALUE_DRAW_OFFSET
                        // with their own minimum and scale.
                        g.DrawLine(yWirePen, Y_WIRE_VALUE_DRAW_OFFSET, yLocation + wireThickness, Y_WIRE_VALUE_DRAW_OFFSET + wTickCount * ((float)yWiresRotated[i] - yMin), yLocation + wireThickness); //scale to min values

                    }
                    if (yWiresRotated[i] > yMaxWire)
                    {
                        yMaxWire = yWiresRotated[i];
                        MaxPoint_Y.X = (int)(Y_WIRE_VALUE_DRAW_OFFSET + wTickCount * ((float)yWiresRotated[i] - yMin));
                        MaxPoint_Y.Y = yLocation + wireThickness;
                    }
                }
            }

            // Only the X maximum drives the flags. Between the two thresholds neither branch runs,
            // so the previous state holds: with Upper 200 and Lower 100, a maximum of 250 sets the
            // upper flag, 150 keeps it, and 90 switches to the lower flag.
            if (maxWire > this.UpperThreshold)
            {
                upperThresholdBroken = true;
                lowerThresholdBroken = false;
            }
            if (maxWire < this.LowerThreshold)
            {
                lowerThresholdBroken = true;
                upperThresholdBroken = false;
            }

            // Threshold lines and axis lines are skipped entirely while both thresholds are zero.
            if (LowerThreshold + UpperThreshold > 0)
            {
                // With bolding on, the threshold the signal must cross next is drawn solid and the
                // other dashed; otherwise both are dashed.
                if (ToggleThresholdBolding && upperThresholdBroken)
                {
                    lowerThresholdPen.DashStyle = DashStyle.Solid;
                    upperThresholdPen.DashStyle = DashStyle.Dash;
                }
                else if (ToggleThresholdBolding && lowerThresholdBroken)
                {
                    lowerThresholdPen.DashStyle = DashStyle.Dash;
                    upperThresholdPen.DashStyle = DashStyle.Solid;
                }
                else
                {
                    lowerThresholdPen.DashStyle = DashStyle.Dash;
                    upperThresholdPen.DashStyle = DashStyle.Dash;
                }
                if (xWiresRotated != null)
                {
                    float lowerVThresholdLoc = (float)X_WIRE_VALUE_DRAW_OFFSET;
                    float lowerHThresholdLoc = (float)Y_WIRE_VALUE_DRAW_OFFSET;
                    // Axis line for the X bars, running along their start row from the Y-bar start
                    // column to the right edge.
                    g.DrawLine(axisPen, new PointF(lowerHThresholdLoc, lowerVThresholdLoc), new PointF(this.Width, lowerVThresholdLoc));

                    // Thresholds use the same per-unit scale as the bars but are not shifted by
                    // xMin, so with AdjustGraphData on they may not line up with bar ends.
                    float lowerThresholdDrawPos = X_WIRE_VALUE_DRAW_OFFSET + hTickCount * LowerThreshold;
                    float upperThresholdDrawPos = X_WIRE_VALUE_DRAW_OFFSET + hTickCount * UpperThreshold;
                    //draw the lower limit from the start of the line to the end of the display
                    g.DrawLine(lowerThresholdPen, new PointF(lowerHThresholdLoc, lowerThresholdDrawPos), new PointF(this.Width, lowerThresholdDrawPos));
                    //draw the upper limit from the start of the line to the end of the display
                    g.DrawLine(upperThresholdPen, new PointF(lowerHThresholdLoc, upperThresholdDrawPos), new PointF(this.Width, upperThresholdDrawPos));
                }
                if (yWiresRotated != null)
                {
                    float lowerVThresholdLoc = (float)Y_WIRE_VALUE_DRAW_OFFSET;
                    float lowerHThresholdLoc = (float)X_WIRE_VALUE_DRAW_OFFSET;

                    // Axis line for the Y bars, running down from the X-bar start row to the
                    // bottom edge.
                    g.DrawLine(axisPen, new PointF(lowerVThresholdLoc, lowerHThresholdLoc), new PointF(lowerVThresholdLoc, this.Height));

                    float lowerThresholdDrawPos = Y_WIRE_VALUE_DRAW_OFFSET + wTickCount * LowerThreshold;
                    float upperThresholdDrawPos = Y_WIRE_VALUE_DRAW_OFFSET + wTickCount * UpperThreshold;
                    //draw the lower limit from the start of the line to the end of the display
                    g.DrawLine(lowerThresholdPen, new PointF(lowerThresholdDrawPos, lowerHThresholdLoc), new PointF(lowerThresholdDrawPos, this.Height));
                    //draw the upper limit from the start of the line to the end of the display
                    g.DrawLine(upperThresholdPen, new PointF(upperThresholdDrawPos, lowerHThresholdLoc), new PointF(upperThresholdDrawPos, this.Height));
                }
            }

            if (PressureHistoryLength > 0)
            {
                // A touch is any frame where either axis maximum exceeds LowerThreshold; a frame
                // below it on both axes ends the trail.
                if (maxWire > LowerThreshold || yMaxWire > LowerThreshold)
                {
                    // On the first frame of a touch every slot is filled with the current peak so
                    // the trail does not start from older or zero points.
                    if (firstTouch)
                    {
                        for (int i = 0; i < (pressureHistoryLength - 1); i++)
                        {
                            PointHistory_X[i].X = MaxPoint_X.X;
                            PointHistory_X[i].Y = MaxPoint_X.Y;
                            PointHistory_Y[i].X = MaxPoint_Y.X;
                            PointHistory_Y[i].Y = MaxPoint_Y.Y;
                        }
                    }
                    else
                    {
                        // Otherwise the points shift one slot toward the start, dropping the
                        // oldest.
                        for (int i = 0; i < (pressureHistoryLength - 1); i++)
                        {
                            PointHistory_X[i].X = PointHistory_X[i + 1].X;
                            PointHistory_X[i].Y = PointHistory_X[i + 1].Y;
                            PointHistory_Y[i].X = PointHistory_Y[i + 1].X;
                            PointHistory_Y[i].Y = PointHistory_Y[i + 1].Y;
                        }
                    }
                    // The newest peak always goes in the last slot; with a length of 1 no segment
                    // is drawn.
                    PointHistory_X[pressureHistoryLength - 1].X = MaxPoint_X.X;
                    PointHistory_X[pressureHistoryLength - 1].Y = MaxPoint_X.Y;
                    PointHistory_Y[pressureHistoryLength - 1].X = MaxPoint_Y.X;
                    PointHistory_Y[pressureHistoryLength - 1].Y = MaxPoint_Y.Y;
                    for (int i = 0; i < (pressureHistoryLength - 1); i++)
                    {
                        g.DrawLine(pressurePen, PointHistory_X[i], PointHistory_X[i + 1]);
                        g.DrawLine(pressurePen, PointHistory_Y[i], PointHistory_Y[i + 1]);
                    }
                    firstTouch = false;
                }
                else
                {
                    firstTouch = true;
                }
            }

            // Post-increment then modulo: the average text updates on the first paint and every
            // tenth one after, so the figure stays readable at high frame rates.
            bool updateMaxAvg = (avgUpdateInterval++) % 10 == 0;

            string maxXText = XPeak.ToString("D3");
            string maxYText = YPeak.ToString("D3");
            string avgXText = mvAvgXPeak.averageStr(updateMaxAvg);
            string avgYText = mvAvgYPeak.averageStr(updateMaxAvg);

            // The check uses the system screen orientation, not the Rotate property, to decide
            // whether the X and Y labels trade places.
            if (ScreenOrientation.Angle90 == SystemInformation.ScreenOrientation || ScreenOrientation.Angle270 == SystemInformation.ScreenOrientation)
            {
                string swap = maxXText;
                maxXText = maxYText;
                maxYText = swap;
                swap = avgXText;
                avgXText = avgYText;
                avgYText = swap;
            }

            string maxMessage = "The red line represents the Activation Threshold (" + UpperThreshold +
                                        ")\nThe blue line represents the Deactivation Threshold (" + LowerThreshold +
                                        ")\nX signal maximum  = " + maxXText + "; Y signal maximum  = " + maxYText;
            if (FPS > 0)
                maxMessage += "; Rate = " + FPS.ToString("D3");
            maxMessage += "\nX-Max average = " + avgXText + "; Y-Max average = " + avgYText;
            SizeF msgSize = g.MeasureString(maxMessage, textFont);
            // The text is anchored 10 px from the right edge and 50 px from the bottom, and the
            // box drawn below sits 2 px outside it on every side.
            g.DrawString(maxMessage, textFont, Brushes.Blue, new Point(this.Width - (int)msgSize.Width - 10, this.Height - 50 - (int)msgSize.Height));

            int x0 = this.Width - (int)msgSize.Width - 12;
            int y0 = this.Height - 52 - (int)msgSize.Height;

            g.DrawRectangle(axisPen, x0, y0, (int)msgSize.Width + 4, (int)msgSize.Height + 4);


            // The log checkbox exists only for this customization and is built on the first paint
            // that needs it.
            if (Bratetor.Utils.Customizations.thisCustomization == Utils.Customizations.CustomizationOptions.UnlockV12Semi)
            {
                if (checkBox_LogData == null)
                {
                    checkBox_LogData = new CheckBox();
                    checkBox_LogData.AutoSize = true;
                    checkBox_LogData.BackColor = this.BackColor;
                    checkBox_LogData.CheckAlign = ContentAlignment.MiddleRight;
                    checkBox_LogData.Checked = false;
                    checkBox_LogData.ForeColor = this.ForeColor;
                    checkBox_LogData.Text = "Log Data?";
                    this.Controls.Add(checkBox_LogData);
                }
                if (checkBox_LogData != null)
                {
                    // The checkbox sits 10 px above the summary box, left-aligned with it, and is
                    // moved on every paint so it follows resizing.
                    int x = x0;
                    int y = y0 - checkBox_LogData.Height - 10;
                    checkBox_LogData.Location = new Point(x, y);
                }
            }
        }

        public void UpdateWireLevelsGraphic(ushort[] XWireUnscaled, ushort[] YWireUnscaled)
        {
            // Peaks restart at zero each update, so a null axis reports and enqueues a peak of 0.
            XPeak = 0;
            YPeak = 0;
            // The caller's arrays are kept by reference and read later during painting and
            // logging.
            xWires = XWireUnscaled;
            yWires = YWireUnscaled;
            if (xWires != null)
            {
                foreach (ushort wireVal in xWires)
                {
                    if (wireVal > XPeak)
                        XPeak = wireVal;
                }
            }
            mvAvgXPeak.enqueue(XPeak);
            if (yWires != null)
            {
                foreach (ushort wireVal in yWires)
                {
                    if (wireVal > YPeak)
                        YPeak = wireVal;
                }
            }

            mvAvgYPeak.enqueue(YPeak);
            // Hidden controls skip the repaint, though the peak averages still advance.
            if (this.Visible)
                this.Invalidate();

            //log data if requested
            if (Bratetor.Utils.Customizations.thisCustomization == Utils.Customizations.CustomizationOptions.UnlockV12Semi &&
                checkBox_LogData != null)
            {
                // Unchecking ends logging and forgets the file name, so the next check starts a
                // new file.
                if (checkBox_LogData.Checked == false)
                {
                    bLoggingEnabled = false;
                    logFileName = "";
                }
                else
                {
                    if (bLoggingEnabled == false)
                    {
                        //start logging
                        DateTime dt = DateTime.Now;
                        // The name is built from the local date and long time string; colons are
                        // replaced so the time is valid in a file name. The path is relative, so
                        // the file goes to the process's current directory.
                        logFileName = dt.Year.ToString("D4") + "_" + dt.Month.ToString("D2") + "_" + dt.Day.ToString("D2") + "_" + dt.ToLongTimeString() + ".csv";
                        logFileName = logFileName.Replace(":", "_");
                        bLoggingEnabled = true;
                    }
                }

                if (bLoggingEnabled)
                {
                    // The file is opened in append mode and closed on every update, adding one
                    // line per call.
                    StreamWriter sw = new StreamWriter(logFileName, true);
                    foreach (ushort wireVal in xWires)
                    {
                        // Each value is zero-padded to five digits and followed by a comma and
                        // space; X values come first, then Y values, on the same line.
                        sw.Write(wireVal.ToString("D5") + ", ");
                    }
                    foreach (ushort wireVal in yWires)
                    {
                        sw.Write(wireVal.ToString("D5") + ", ");
                    }
                    sw.WriteLine("");
                    sw.Close();
                    sw.Dispose();
                }
            }
        }
        /// <summary>
        /// Keeps wire positions in step with the control's size.
        /// </summary>
        private void wireLevelDisplay_Resize(object sender, EventArgs e)
        {
            RecalculateWirePositions();
        }

        /// <summary>
        /// Fixed-window average of integers that keeps a running sum, so adding a value and reading
        /// the average do not rescan the queue.
        /// </summary>
        private class MovingAverage
        {
            private System.Collections.Generic.Queue<int> data;
            private readonly int queueSize;
            private int queueSum;
            private string avgString = "0";
            public MovingAverage(int length)
            {
                data = new System.Collections.Generic.Queue<int>();
                queueSize = length;
                queueSum = 0;
            }
            public void enqueue(int val)
            {
                int dequeued = 0;
                // Once the window is full the oldest value leaves before the new one enters, and
                // the sum changes by the difference.
                if (data.Count == queueSize)
                {
                    dequeued = data.Dequeue();
                }
                data.Enqueue(val);
                queueSum += val - dequeued;
            }
            public int average()
            {
                // An empty window averages to 0, avoiding a division by zero.
                if (data.Count == 0)
                    return 0;
                // Adding 0.5 before truncating rounds to the nearest integer for non-negative
                // sums: a sum of 25 over 2 values gives 12.5 + 0.5 = 13.
                float avg = (float)queueSum / (float)data.Count + 0.5f; //round to nearest int
                return (int)avg;
            }
            /// <summary>
            /// Returns the cached text unless asked to refresh, so the shown value can change less
            /// often than the data; refreshed text is zero-padded to three digits.
            /// </summary>
            public string averageStr(bool update)
            {
                if (update)
                {
                    avgString = average().ToString("D3");
                }
                return avgString;
            }
        }
    }
}
