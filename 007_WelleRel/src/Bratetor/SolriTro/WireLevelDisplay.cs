/*
 * Draws a live bar graph of sensor wire levels on a panel, with one bar per X wire hanging down
 * and one per Y wire extending right, plus threshold lines, a trail of recent maximum points and a
 * text box of peaks and moving averages. UpdateWireLevelsGraphic receives the raw arrays, records
 * their peaks and averages, and schedules a repaint on the window's thread. OnPaint then remaps
 * the values through the delegate chosen by Rotate and draws at pixel positions that
 * RecalculateWirePositions computes whenever the wire counts or the size change. Under one
 * customization setting, a checkbox created during painting switches on appending each update to a
 * CSV file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace Bratetor.SolriTro {
    public class WireLevelDisplay : Panel {
        /// <summary>
        /// Top paints with the identity transform; Bottom makes OnPaint flip the whole drawing
        /// vertically.
        /// </summary>
        public enum VerticalWiresPosition {
            Top = 0,
            Bottom,
        };

        public enum HorizontalWiresPosition {
            Left = 0,
            Right,
        };

        /// <summary>
        /// When above zero, OnPaint appends it to the text box as a three-digit rate.
        /// </summary>
        public ushort FPS { get; set; }

        /// <summary>
        /// Holds the Graphics of the paint in progress and is only meaningful inside OnPaint.
        /// </summary>
        private Graphics g;

        private VerticalWiresPosition wirePositionsV;
        private HorizontalWiresPosition wirePositionsH;

        private ushort numberOfWiresX;
        private ushort numberOfWiresY;
        /// <summary>
        /// The raw arrays are the references last passed to UpdateWireLevelsGraphic; the Rotated
        /// arrays receive their remapped copies, and those are what OnPaint draws.
        /// </summary>
        private ushort[] xWires;
        private ushort[] yWires;
        private ushort[] xWiresRotated;
        private ushort[] yWiresRotated;

        /// <summary>
        /// Pixel centre of each wire, filled by RecalculateWirePositions; the X set is read as x
        /// coordinates and the Y set as y coordinates.
        /// </summary>
        public int[] xWireLocations;
        public int[] yWireLocations;

        /// <summary>
        /// Largest value in the latest X and Y arrays, reset and recomputed on each update.
        /// </summary>
        public int XPeak = 0;
        public int YPeak = 0;
        
        /// <summary>
        /// Running averages of the last 20 peaks, fed on every update and shown in the text box.
        /// </summary>
        private MovingAverage mvAvgXPeak;
        private MovingAverage mvAvgYPeak;
        private const bool showFilteredMaxs = true;
        private const int MaxWireAvgCount = 20;

        private float xWireDivisionSize = 1;
        private float yWireDivisionSize = 1;

        private int avgUpdateInterval = 10;

        /// <summary>
        /// Hysteresis state: one flag changes only when the X maximum leaves the band between the
        /// two thresholds, and values inside the band keep the previous state.
        /// </summary>
        private bool upperThresholdBroken = false;
        private bool lowerThresholdBroken = true;
        private bool toggleThresholdBolding;

        private int wireThickness = 1;
        private Pen xWirePen;
        private Pen yWirePen;

        private int thresholdLineThickness = 1;
        private Pen lowerThresholdPen;
        private Pen upperThresholdPen;
        private Pen axisPen;

        private ushort lowerThreshold;
        private ushort upperThreshold;

        private Pen pressurePen;
        /// <summary>
        /// Number of past maximum points kept per axis; 0 turns the trail off.
        /// </summary>
        private int pressureHistoryLength = 0;
        private bool adjustGraphData;

        private Font textFont = new Font("Courier", 9);
        private Font titleFont = new Font("Courier", 10, FontStyle.Bold);
        private Point[] PointHistory_X;
        private Point[] PointHistory_Y;
        /// <summary>
        /// True until a frame with pressure above the lower threshold, so the next such frame fills
        /// the whole trail with its point instead of shifting in older points.
        /// </summary>
        bool firstTouch = true;
        Point MaxPoint_X;
        Point MaxPoint_Y;

        private const byte X_WIRE_INDEX_TEXT_OFFSET = 30;
        private const byte X_WIRE_VALUE_TEXT_OFFSET = 50;
        private const byte X_WIRE_VALUE_DRAW_OFFSET = 70;
        private const byte Y_WIRE_INDEX_TEXT_OFFSET = 25;
        private const byte Y_WIRE_VALUE_TEXT_OFFSET = 50;
        private const byte Y_WIRE_VALUE_DRAW_OFFSET = 65;

        private CheckBox checkBox_LogData;
        private string logFileName = "";

        public VerticalWiresPosition WirePositionsVertical {
            set { wirePositionsV = value; }
            get { return wirePositionsV; }
        }
        public HorizontalWiresPosition WirePositionsHorizontal {
            set { wirePositionsH = value; }
            get { return wirePositionsH; }
        }

        /// <summary>
        /// Assigning a count allocates new zeroed arrays, dropping any values held, and relays out
        /// the wires.
        /// </summary>
        public ushort NumberOfWiresX {
            set {
                numberOfWiresX = value;
                xWires = new ushort[numberOfWiresX];
                xWireLocations = new int[numberOfWiresX];
                xWiresRotated = new ushort[numberOfWiresX];
                RecalculateWirePositions();
            }
            get { return numberOfWiresX; }
        }

        public ushort NumberOfWiresY {
            set {
                numberOfWiresY = value;
                yWires = new ushort[numberOfWiresY];
                yWireLocations = new int[numberOfWiresY];
                yWiresRotated = new ushort[numberOfWiresY];
                RecalculateWirePositions();
            }
            get { return numberOfWiresY; }
        }

        /// <summary>
        /// Holds whichever rotateN method the Rotate setter picked; OnPaint calls it once per paint
        /// to refresh the Rotated arrays.
        /// </summary>
        private delegate void rotateDelegateType();
        private rotateDelegateType rotateWireValuesFunc;
        private ScreenOrientation rotate;

        /// <summary>
        /// Identity mapping: each axis shows its own values in the same order.
        /// </summary>
        private void rotate0() {
            Array.Copy(xWires, xWiresRotated, xWires.Length);
            Array.Copy(yWires, yWiresRotated, yWires.Length);
        }
        /// <summary>
        /// Quarter turn: X shows the Y values in reverse order and Y shows the X values; Math.Min
        /// limits each copy to the shorter array so unequal wire counts do not throw.
        /// </summary>
        private void rotate90() {
            Array.Copy(yWires, xWiresRotated, Math.Min(yWires.Length, xWiresRotated.Length));
            Array.Reverse(xWiresRotated);
            Array.Copy(xWires, yWiresRotated, Math.Min(xWires.Length, yWiresRotated.Length));
        }
        /// <summary>
        /// Half turn: both axes keep their own values, each reversed.
        /// </summary>
        private void rotate180() {
            Array.Copy(xWires, xWiresRotated, xWires.Length);
            Array.Reverse(xWiresRotated);
            Array.Copy(yWires, yWiresRotated, yWires.Length);
            Array.Reverse(yWiresRotated);
        }
        /// <summary>
        /// Three-quarter turn: X shows the Y values in order and Y shows the X values reversed.
        /// </summary>
        private void rotate270() {
            Array.Copy(yWires, xWiresRotated, Math.Min(yWires.Length, xWiresRotated.Length));
            Array.Copy(xWires, yWiresRotated, Math.Min(xWires.Length, yWiresRotated.Length));
            Array.Reverse(yWiresRotated);
        }
        private void rotateFuncPrint() {
            Console.Write(string.Join(",", xWires) + " - ");
            Console.WriteLine(string.Join(",", yWires));
            if (null != rotateWireValuesFunc) rotateWireValuesFunc();
            else return;
            Console.Write(string.Join(",", xWiresRotated) + " = ");
            Console.WriteLine(string.Join(",", yWiresRotated) + "\n");
        }

        /// <summary>
        /// Orientations other than the four angles leave the previously chosen mapping in place.
        /// </summary>
        public ScreenOrientation Rotate {
            set {
                rotate = value;
                switch (rotate) {
                    case ScreenOrientation.Angle0:
                        rotateWireValuesFunc = new rotateDelegateType(rotate0);
                        break;
                    case ScreenOrientation.Angle90:
                        rotateWireValuesFunc = new rotateDelegateType(rotate90);
                        break;
                    case ScreenOrientation.Angle180:
                        rotateWireValuesFunc = new rotateDelegateType(rotate180);
                        break;
                    case ScreenOrientation.Angle270:
                        rotateWireValuesFunc = new rotateDelegateType(rotate270);
                        break;
                    default: break;
                }
            }
            get { return rotate; }
        }



        /// <summary>
        /// The identity mapping and both averagers must exist before the first paint or update,
        /// because OnPaint and UpdateWireLevelsGraphic use them without null checks.
        /// </summary>
        public WireLevelDisplay(ushort newNumberOfWiresX, ushort newNumberOfWiresY) {
            rotateWireValuesFunc = new rotateDelegateType(rotate0);
            mvAvgXPeak = new MovingAverage(MaxWireAvgCount);
            mvAvgYPeak = new MovingAverage(MaxWireAvgCount);
            // Setting X first lays out nothing, since the Y array is still null; the Y setter then
            // computes both axes.
            NumberOfWiresX = newNumberOfWiresX;
            NumberOfWiresY = newNumberOfWiresY;
            FPS = 0;
            xWiresRotated = new ushort[newNumberOfWiresX];
            yWiresRotated = new ushort[newNumberOfWiresY];

            this.Resize += wireLevelDisplay_Resize;
            BorderStyle = BorderStyle.FixedSingle;
            // Makes the panel square with its current height.
            this.Width = this.Height;

            // These setters build the pens whose Color the getters read, so they have to run
            // before any of those getters or a paint.
            XWireColor = Color.Black;
            YWireColor = Color.Black;
            LowerThresholdColor = Color.Orange;
            UpperThresholdColor = Color.Red;
            PressureHistoryColor = Color.YellowGreen;
            // Allocates empty history arrays so the trail code never meets null.
            PressureHistoryLength = 0;

            // Double-buffered custom painting, so each repaint is composed off-screen and shown in
            // one step.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Reassigning the two colours rebuilds both threshold pens at the new width; this reads
        /// the existing pens, so it works only after the constructor has created them.
        /// </summary>
        public int ThresholdLineThickness {
            set {
                thresholdLineThickness = value;
                UpperThresholdColor = UpperThresholdColor;
                LowerThresholdColor = LowerThresholdColor;
            }
            get { return thresholdLineThickness; }
        }

        public bool ToggleThresholdBolding {
            set { toggleThresholdBolding = value; }
            get { return toggleThresholdBolding; }
        }

        /// <summary>
        /// Reports only the upper-threshold state computed in the latest paint.
        /// </summary>
        public bool ThresholdBroken {
            get { return upperThresholdBroken; }
        }

        public bool AdjustGraphData {
            get { return adjustGraphData; }
            set { adjustGraphData = value; }
        }

        /// <summary>
        /// Resizing discards the stored trail and starts with all points at the origin.
        /// </summary>
        public int PressureHistoryLength {
            get { return pressureHistoryLength; }
            set {
                pressureHistoryLength = value;
                PointHistory_X = new Point[pressureHistoryLength];
                PointHistory_Y = new Point[pressureHistoryLength];
            }
        }

        /// <summary>
        /// A new pen is made for each colour; the width is always 1.
        /// </summary>
        public Color PressureHistoryColor {
            get { return pressurePen.Color; }
            set {
                pressurePen = new Pen(value, 1);
                Invalidate();
            }
        }

        public ushort LowerThreshold
        {
            get { return lowerThreshold; }
            set {
                lowerThreshold = value;
                Invalidate();
            }
        }
        
        public ushort UpperThreshold
        {
            get { return upperThreshold; }
            set {
                upperThreshold = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The dotted style set here is replaced by Dash or Solid in every paint that draws
        /// threshold lines.
        /// </summary>
        public Color LowerThresholdColor {
            get { return lowerThresholdPen.Color; }
            set {
                lowerThresholdPen = new Pen(value, ThresholdLineThickness);
                lowerThresholdPen.DashStyle = DashStyle.Dot;
                Invalidate();
            }
        }

        public Color UpperThresholdColor {
            get { return upperThresholdPen.Color; }
            set {
                upperThresholdPen = new Pen(value, ThresholdLineThickness);
                Invalidate();
            }
        }

        /// <summary>
        /// Values of zero or less are ignored; a valid width rebuilds both wire pens and also
        /// shifts each bar by that many pixels in OnPaint.
        /// </summary>
        public int WireThickness {
            set {
                if (value > 0) {
                    wireThickness = value;
                    XWireColor = XWireColor;
                    YWireColor = YWireColor;
                }
            }
            get { return wireThickness; }
        }

        /// <summary>
        /// Pen width is taken from wireThickness at the moment of the call.
        /// </summary>
        public Color XWireColor {
            set { xWirePen = new Pen(value, wireThickness); }
            get { return xWirePen.Color; }
        }

        public Color YWireColor {
            set { yWirePen = new Pen(value, wireThickness); }
            get { return yWirePen.Color; }
        }

        /// <summary>
        /// Splits nine tenths of the usable span evenly and centres each wire in its slot. For
        /// example, a width of 440 with 20 X wires gives (400*9)/200 = 18 pixels per slot, so wire
        /// 0 sits at 75+9 = 84 and wire 1 at 75+27 = 102. Returns early until both raw arrays
        /// exist.
        /// </summary>
        public void RecalculateWirePositions() {
            
            if (xWires == null || yWires == null) {
                return;
            }
            xWireDivisionSize = (this.Width - 40)*9f / (xWires.Length * 10);
            for (int i = 0; i < xWires.Length; ++i) {
                float wireX = xWireDivisionSize*i + xWireDivisionSize / 2;
                xWireLocations[i] = 75 + (int)wireX;
            }
            yWireDivisionSize = (this.Height - 80)*9f / (yWires.Length * 10);
            for (int i = 0; i < yWires.Length; ++i) {
                float wireY = yWireDivisionSize * i + yWireDivisionSize / 2;
                yWireLocations[i] = 80 + (int)wireY;
            }
        }
        
        /// <summary>
        /// Each paint clears the panel and redraws everything in order: bars and labels, threshold
        /// lines, the maximum-point trail, then the text box. Later steps rely on the maxima found
        /// while drawing bars.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe) {
            base.OnPaint(pe);
            g = pe.Graphics;
            
            

            if (axisPen == null) axisPen = new Pen(Color.Black, 1);
            // Bottom uses the matrix y' = Height-2-y, which mirrors everything drawn afterwards,
            // text included, top to bottom.
            if (wirePositionsV == VerticalWiresPosition.Top) {
                g.ResetTransform();
            } else
            {
                g.Transform = new Matrix(1, 0, 0, -1, 0, this.Height-2);
            }

            g.Clear(this.BackColor);
            // Refreshes the Rotated arrays from the latest raw arrays before any of them are read.
            rotateWireValuesFunc();
            
            // Scales so a value of 255 spans the full height or width. For example, a height of
            // 510 gives 2 px per unit, so a value of 100 draws a bar from y 70 down to y 270.
            float YDelta = (float)this.Height / 255;
            float XDelta = (float)this.Width / 255;

            ushort MaxXDrawn = 0;
            if (xWiresRotated != null) {
                g.DrawString("X-Axis Wires", titleFont, Brushes.Blue, new PointF(xWireLocations[0], 1));
                ushort offset = 0;
                // With AdjustGraphData, the smallest value becomes the baseline, so the bars show
                // only the differences between wires. The subtraction runs in int, so it cannot
                // wrap.
                if (AdjustGraphData) {
                    offset = UInt16.MaxValue;
                    for (int i = 0; i < xWiresRotated.Length; i++) {
                        if (xWiresRotated[i] < offset) offset = xWiresRotated[i];
                    }
                }
                StringFormat drawFormat = new StringFormat(StringFormatFlags.DirectionVertical);
                drawFormat.Alignment = StringAlignment.Center;
                for (int i = 0; i < xWiresRotated.Length; ++i) {
                    int wireX = xWireLocations[i];
                    string str = (i + 1).ToString();
                    // With more than 40 wires, only every fourth index is numbered and the rest
                    // show a bullet; for example, i = 3 prints "4".
                    if (xWiresRotated.Length > 40 && ((i + 1) % 4) > 0)
                        str = "•";
                    g.DrawString(str, this.textFont, Brushes.Blue, new PointF(wireX - 2, 30), drawFormat);
                    g.DrawString(xWiresRotated[i].ToString(""), this.textFont, Brushes.Green, new PointF(wireX - 2, 50), drawFormat);
                    // Zero values draw no bar but still show their numeric label.
                    if (xWiresRotated[i] > 0)
                        g.DrawLine(xWirePen, wireX + wireThickness, 70, wireX + wireThickness, 70 + YDelta * (xWiresRotated[i] - offset));
                    // Tracks the first wire holding the largest value and the end point of its
                    // bar, which the threshold test and the trail use below.
                    if (xWiresRotated[i] > MaxXDrawn) {
                        MaxXDrawn = xWiresRotated[i];
                        MaxPoint_X.X = wireX + wireThickness;
                        MaxPoint_X.Y = (int)(70 + YDelta * (xWiresRotated[i] - offset));
                    }
                }
                drawFormat.Dispose();
            }

            ushort MaxYDrawn = 0;
            if (yWiresRotated != null) {
                ushort offset = 0;
                if (AdjustGraphData) {
                    offset = UInt16.MaxValue;
                    for (int i = 0; i < yWiresRotated.Length; i++) {
                        if (yWiresRotated[i] < offset) offset = yWiresRotated[i];
                    }
                }
                StringFormat drawFormat = new StringFormat(StringFormatFlags.DirectionVertical);
                // The Y title is drawn with vertical text before the flag is toggled off for the
                // per-wire labels.
                g.DrawString("Y-Axis Wires", titleFont, Brushes.Blue, new PointF(1, 3 + yWireLocations[0]), drawFormat);
                drawFormat.Alignment = StringAlignment.Center;
                // XOR clears the vertical flag set in the constructor, so the Y index and value
                // labels are drawn horizontally.
                drawFormat.FormatFlags ^= (StringFormatFlags.DirectionVertical);

                for (int i = 0; i < yWiresRotated.Length; ++i) {
                    int wireY = yWireLocations[i];
                    string str = (i + 1).ToString();
                    if (yWiresRotated.Length > 40 && ((i + 1) % 4) > 0)
                        str = "•";
                    g.DrawString(str, this.textFont, Brushes.Blue, new PointF(25, wireY - 2), drawFormat);
                    g.DrawString(yWiresRotated[i].ToString(""), this.textFont, Brushes.Green, new PointF(50, wireY - 2), drawFormat);
                    if (yWiresRotated[i] > 0)
                        g.DrawLine(yWirePen, 65, wireY + wireThickness, 65 + XDelta * (yWiresRotated[i] - offset), wireY + wireThickness);
                    if (yWiresRotated[i] > MaxYDrawn) {
                        MaxYDrawn = yWiresRotated[i];
                        MaxPoint_Y.X = (int)(65 + XDelta * (yWiresRotated[i] - offset));
                        MaxPoint_Y.Y = wireY + wireThickness;
                    }
                }
                drawFormat.Dispose();
            }

            // Only the X maximum drives the threshold state. Above upper sets the upper flag,
            // below lower sets the lower flag, and anything between leaves both as they were.
            if (MaxXDrawn > UpperThreshold) {
                upperThresholdBroken = true;
                lowerThresholdBroken = false;
            }
            if (MaxXDrawn < LowerThreshold) {
                lowerThresholdBroken = true;
                upperThresholdBroken = false;
            }

            // Threshold lines are skipped while both thresholds are zero. With bolding on, the pen
            // of the threshold opposite the one last crossed turns solid.
            if (LowerThreshold + UpperThreshold > 0) {
                if (ToggleThresholdBolding && upperThresholdBroken) {
                    lowerThresholdPen.DashStyle = DashStyle.Solid;
                    upperThresholdPen.DashStyle = DashStyle.Dash;
                } else if (ToggleThresholdBolding && lowerThresholdBroken) {
                    lowerThresholdPen.DashStyle = DashStyle.Dash;
                    upperThresholdPen.DashStyle = DashStyle.Solid;
                } else {
                    lowerThresholdPen.DashStyle = DashStyle.Dash;
                    upperThresholdPen.DashStyle = DashStyle.Dash;
                }

                // draw X axis of values
                if (xWiresRotated != null) {
                    float tvalue_y = 70;
                    float tvalue_x = 65;
                    g.DrawLine(axisPen, tvalue_x, tvalue_y, this.Width, tvalue_y);
                    float ti = tvalue_y + YDelta * LowerThreshold;
                    g.DrawLine(lowerThresholdPen, tvalue_x, ti, this.Width, ti);
                    ti = tvalue_y + YDelta * UpperThreshold;
                    g.DrawLine(upperThresholdPen, tvalue_x, ti, this.Width, ti);
                }

                // draw Y axis of values
                if (yWiresRotated != null) {
                    float tvalue_x = 65;
                    float tvalue_y = 70;
                    g.DrawLine(axisPen, tvalue_x, tvalue_y, tvalue_x, this.Height);
                    float ti = tvalue_x + XDelta * LowerThreshold;
                    g.DrawLine(lowerThresholdPen, ti, tvalue_y, ti, this.Height);
                    ti = tvalue_x + XDelta * UpperThreshold;
                    g.DrawLine(upperThresholdPen, ti, tvalue_y, ti, this.Height);
                }
            }

            // The trail advances only while either axis maximum is above the lower threshold;
            // otherwise it is left undrawn, and the next touch starts fresh.
            if (pressureHistoryLength > 0) {
                if (MaxXDrawn > LowerThreshold || MaxYDrawn > LowerThreshold) {
                    //shift history queue
                    if (firstTouch) {
                        for (int i = 0; i < (pressureHistoryLength - 1); ++i) {
                            PointHistory_X[i].X = MaxPoint_X.X;
                            PointHistory_X[i].Y = MaxPoint_X.Y;
                            PointHistory_Y[i].X = MaxPoint_Y.X;
                            PointHistory_Y[i].Y = MaxPoint_Y.Y;
                        }
                    }
                    else {
                        // Shifts every point one slot toward index 0, dropping the oldest, so the
                        // newest can go in the last slot.
                        for (int i = 0; i < (pressureHistoryLength - 1); ++i) {
                            PointHistory_X[i].X = PointHistory_X[i + 1].X;
                            PointHistory_X[i].Y = PointHistory_X[i + 1].Y;
                            PointHistory_Y[i].X = PointHistory_Y[i + 1].X;
                            PointHistory_Y[i].Y = PointHistory_Y[i + 1].Y;
                        }
                    }
                    PointHistory_X[pressureHistoryLength - 1].X = MaxPoint_X.X;
                    PointHistory_X[pressureHistoryLength - 1].Y = MaxPoint_X.Y;
                    PointHistory_Y[pressureHistoryLength - 1].X = MaxPoint_Y.X;
                    PointHistory_Y[pressureHistoryLength - 1].Y = MaxPoint_Y.Y;

                    // draw from oldest to latest
                    for (int i = 0; i < (pressureHistoryLength - 1); i++) {
                        g.DrawLine(pressurePen, PointHistory_X[i], PointHistory_X[i + 1]);
                        g.DrawLine(pressurePen, PointHistory_Y[i], PointHistory_Y[i + 1]);
                    }
                    firstTouch = false;
                }
                else {
                    firstTouch = true;
                }

            }

            // Starts at 10, so the first paint refreshes the average text and then every tenth
            // paint does; between those, the cached strings are reused.
            bool bmvUpdate = (avgUpdateInterval++ % 10) == 0;
            string strXPeak = XPeak.ToString("D3");
            string strYPeak = YPeak.ToString("D3");
            string avgXStr = mvAvgXPeak.averageStr(bmvUpdate);
            string avgYStr = mvAvgYPeak.averageStr(bmvUpdate);
            // Swaps the labels when the system screen, not the Rotate property, is in a quarter or
            // three-quarter turn.
            if (ScreenOrientation.Angle90 == SystemInformation.ScreenOrientation 
                || ScreenOrientation.Angle270 == SystemInformation.ScreenOrientation) {
                String tmpString = strXPeak;
                strXPeak = strYPeak;
                strYPeak = tmpString;
                tmpString = avgXStr;
                avgXStr = avgYStr;
                avgYStr = tmpString;
            }

            string textToDraw = "The red line represents the Activation Threshold (" + UpperThreshold.ToString() + ")\nThe blue line represents the Deactivation Threshold (" + LowerThreshold.ToString()
                 + ")\nX signal maximum  = " + strXPeak + "; Y signal maximum  = " + strYPeak;
            if (FPS > 0) textToDraw += "; Rate = " + FPS.ToString("D3");
            textToDraw += "\nX-Max average = " + avgXStr + "; Y-Max average = " + avgYStr;

            // The text box is anchored at the bottom right: the text ends 10 px from the right
            // edge and 50 px above the bottom, and the rectangle frames it with 2 px of padding.
            SizeF textLength = g.MeasureString(textToDraw, this.textFont);
            g.DrawString(textToDraw, this.textFont, Brushes.Blue, new Point(this.Width - (int)textLength.Width-10, this.Height - 50 - (int)textLength.Height));
            int textBoundingBoxX = this.Width - (int)textLength.Width - 12;
            int textBoundingBoxY = this.Height - 52 - (int)textLength.Height;
            g.DrawRectangle(axisPen, textBoundingBoxX, textBoundingBoxY, (int)textLength.Width + 4, (int)textLength.Height + 4);

            // Under this customization setting, the log checkbox is created on the first paint and
            // moved on every paint to sit 10 px above the text box.
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.MELTAREX_AND_LANDAVEX) {
                if (checkBox_LogData == null) {
                    checkBox_LogData = new CheckBox();
                    checkBox_LogData.AutoSize = true;
                    checkBox_LogData.BackColor = this.BackColor;
                    checkBox_LogData.CheckAlign = ContentAlignment.MiddleRight;
                    checkBox_LogData.Checked = false;
                    checkBox_LogData.ForeColor = this.ForeColor;
                    checkBox_LogData.Text = "Log Data?";
                    this.Controls.Add(checkBox_LogData);
                }
                if (checkBox_LogData != null) {
                    checkBox_LogData.Location = new Point(textBoundingBoxX, textBoundingBoxY - checkBox_LogData.Height - 10);
                }
            }
        }

        /// <summary>
        /// Set while a queued Refresh has not yet run, so updates arriving faster than the window
        /// can paint queue at most one repaint.
        /// </summary>
        private volatile bool repaintWaiting;
        public void UpdateWireLevelsGraphic(ushort[] XWireUnscaled, ushort[] YWireUnscaled) {
            XPeak = 0;
            YPeak = 0;
            // Keeps the caller's arrays by reference, without copying, and paint and logging read
            // them later.
            xWires = XWireUnscaled;
            yWires = YWireUnscaled;
            if (xWires != null) {
                foreach (ushort x in xWires) {
                    if (x > XPeak) {
                        XPeak = x;
                    }
                }
            }
            // An empty or null array records a peak of 0 in the average.
            mvAvgXPeak.enqueue(XPeak);
            if (yWires != null) {
                foreach (ushort y in yWires) {
                    if (y > YPeak) {
                        YPeak = y;
                    }
                }
            }
            mvAvgYPeak.enqueue(YPeak);
            // the raw data comes on the reader's thread: repaint on the window's, one repaint waiting at a time
            if (Visible && IsHandleCreated && !repaintWaiting) {
                repaintWaiting = true;
                BeginInvoke((MethodInvoker)delegate { Refresh(); repaintWaiting = false; });
            }

            if (Customizations.thisCustomization == Customizations.CustomizationOptions.MELTAREX_AND_LANDAVEX
                && checkBox_LogData != null) {

                // Unchecking forgets the file name, so checking again starts a new file.
                if (!checkBox_LogData.Checked) {
                    bLoggingEnabled = false;
                    logFileName = "";
                } else {
                    // The file name is fixed at the moment logging turns on and reused for every
                    // later row.
                    if (bLoggingEnabled == false) {
                        DateTime now = DateTime.Now;
                        logFileName = now.Year.ToString("D4") + "_"
                            + now.Month.ToString("D2") + "_"
                            + now.Day.ToString("D2") + "_"
                            + now.ToLongTimeString() + ".csv";
                        // Colons from the time string are replaced because they are not allowed in
                        // Windows file names.
                        logFileName = logFileName.Replace(":", "_");
                        bLoggingEnabled = true;
                    }
                }
                if (bLoggingEnabled) {
                    // Opens in append mode, writes one row of every X value and then every Y
                    // value, each padded to five digits and followed by a comma, and closes the
                    // file again on each call.
                    StreamWriter FileToLog = new StreamWriter(logFileName, true);
                    foreach (ushort x in xWires) {
                        FileToLog.Write(x.ToString("D5") + ", ");
                    }
                    foreach (ushort y in yWires) {
                        FileToLog.Write(y.ToString("D5") + ", ");
                    }
                    FileToLog.WriteLine("");
                    FileToLog.Close();
                    FileToLog.Dispose();
                }
            }
        }

        /// <summary>
        /// Keeps the wire positions in step with the panel size.
        /// </summary>
        private void wireLevelDisplay_Resize(object sender, EventArgs e)
        {
            RecalculateWirePositions();
        }

        /// <summary>
        /// Keeps a fixed-size window of integers with a running sum, so each add and each average
        /// takes constant time.
        /// </summary>
        private class MovingAverage {
            private Queue<int> data;
            private readonly int queueSize;
            private int queueSum;
            String avgString = "0";

            public MovingAverage(int length) {
                data = new Queue<int>();
                queueSize = length;
                queueSum = 0;
            }

            /// <summary>
            /// When the window is full, the oldest value is removed and its amount taken off the
            /// sum together with adding the new one.
            /// </summary>
            public void enqueue(int val) {
                int prev = 0;
                if (data.Count == queueSize)
                    prev = data.Dequeue();
                data.Enqueue(val);
                queueSum += val - prev;
            }
            
            public int average() {
                if (data.Count == 0) return 0;
                // Rounds half up for non-negative sums; for example, 3 and 4 give 3.5 + 0.5, which
                // truncates to 4. An empty window gives 0.
                return (int)(((float)queueSum / (float)data.Count) + 0.5f);
            }

            /// <summary>
            /// Recomputes the three-digit string (7 becomes "007") only when update is true, and
            /// otherwise returns the cached one, which starts as "0".
            /// </summary>
            public string averageStr(bool update) {
                if (update)
                    avgString = average().ToString("D3");
                return avgString;
            }
        }
        
        /// <summary>
        /// True while a log file name is active and each update appends a row to it.
        /// </summary>
        private bool bLoggingEnabled = false;
    }
}
