/*
 * Counts how often each value occurs in a frame of sensor data and draws one vertical line per
 * value, with an optional threshold marker and a scrolling trace of totals. The nested subclasses
 * set the bin count and supply Count overloads for one-dimensional wire arrays or two-dimensional
 * cell arrays. Each Count fills bin and invalidates the control, so OnPaint redraws from the new
 * counts. GetStats works out the mean and standard deviation from the bins and also refreshes
 * totalValue, which the ushort cell Count reads for the height of the totals trace, so that trace
 * follows the most recent GetStats call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Bratetor.Widgets
{
    public abstract class Histogram : PictureBox
    {
        #region Member Fields...

        /// <summary>
        /// Each index is a data value and each entry is how often it occurred, so every counted
        /// value must be below bin.Length. The subclass constructors replace this default array.
        /// </summary>
        protected int[] bin = new int[16];              // One bin for each possible pixel value
        protected Graphics g;

        public class HistogramForWires : Histogram
        {
            /// <summary>
            /// The default of 255 gives 256 bins, covering the values 0 to 255.
            /// </summary>
            public HistogramForWires() : this(255)
            {
            }

            public HistogramForWires(int MaxValue)
            {
                // The + 1 gives MaxValue its own bin.
                bin = new int[MaxValue + 1];
                this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            }

        /// <summary>
        /// Resets all the bins to zero, ready for a new frame worth of data.
        /// </summary>
            public void Reset()
            {
                // Peaks are cleared along with the bins, so GetStats reports zero peaks until the
                // next Count.
                xPeak = 0;
                yPeak = 0;
                for (int i = 0; i < bin.Length; i++)
                {
                    bin[i] = 0;
                }
            }

            /// <summary>
            /// Count the current frame worth of data, creating the histogram of values across the surface.
            /// </summary>
            /// <param name="dataX">X wire data from the current frame</param>
            /// <param name="dataY">Y wire data from the current frame</param>
            public void Count(ushort[] dataX, ushort[] dataY)
            {
                // Peaks are reset even when accumulating, so they describe only the latest frame.
                xPeak = 0;
                yPeak = 0; 

                // With Acummulate set, counts keep adding up across frames until Reset.
                if (!Acummulate) for (int i = 0; i < bin.Length; i++) bin[i] = 0;

                for (int i = 0; i < dataX.Length; i++)
                {
                    // The reading is used directly as the index, so a value of bin.Length or more
                    // throws IndexOutOfRangeException.
                    bin[dataX[i]]++;
                    if (dataX[i] > xPeak) xPeak = dataX[i];
                }

                for (int i = 0; i < dataY.Length; i++)
                {
                    bin[dataY[i]]++;
                    if (dataY[i] > yPeak) yPeak = dataY[i];
                }

                // If drawing, update the display!
                if (this.Visible) this.Invalidate();
            }
        }

        public class HistogramForCells : Histogram
        {
            public HistogramForCells() : this(256)
            {
            }

            public HistogramForCells(int MaxValue)
            {
                // The + 1 gives MaxValue its own bin; the default of 256 gives 257 bins.
                bin = new int[MaxValue + 1];
            }

            /// <summary>
            /// Count the current frame worth of data, creating the histogram of values across the surface.
            /// </summary>
            /// <param name="data">Data from the current frame</param>
            public void Count(double[,] data)
            {
                if (!Acummulate) for (int i = 0; i < bin.Length; i++) bin[i] = 0;

                for (int i = 0; i < data.GetUpperBound(0) + 1; i++)
                {
                    for (int j = 0; j < data.GetUpperBound(1) + 1; j++)
                    {
                        // The cast truncates toward zero, so 12.9 counts in bin 12; negative
                        // values and values of 257 or more throw.
                        bin[(int)(data[i, j])]++;
                    }
                }

                // If drawing, update the display!
                if (this.Visible) this.Invalidate();
            }

            public void Count(ushort[,] data)
            {
                if (!Acummulate) for (int i = 0; i < bin.Length; i++) bin[i] = 0;

                for (int i = 0; i < data.GetUpperBound(0) + 1; i++)
                {
                    for (int j = 0; j < data.GetUpperBound(1) + 1; j++)
                    {
                        bin[(int)(data[i, j])]++;
                    }
                }

                // If drawing, update the display!
                if (this.Visible) this.Invalidate();
                if (ShowCurrentTotal)
                {
                    // Example: a 48 by 80 array gives lengths 48 and 80, so the divisor is 48
                    // * 80 * 255 = 979,200; with totalValue at 97,920 and a height of 100,
                    // totalHeight comes out as 10.
                    totalHeight = (int)(this.Height * ((double)totalValue / (data.GetLength(0) * data.GetLength(1) * 255)));
                    
                }
            }

            public void Count(int[,] data)
            {
                if (!Acummulate) for (int i = 0; i < bin.Length; i++) bin[i] = 0;

                for (int i = 0; i < data.GetUpperBound(0) + 1; i++)
                {
                    for (int j = 0; j < data.GetUpperBound(1) + 1; j++)
                    {
                        bin[(data[i, j])]++;
                    }
                }

                // If drawing, update the display!
                if (this.Visible) this.Invalidate();
            }
        }

        #endregion
        #region Accessors/mutators...
        /// <summary>
        /// Points of the totals trace, one per paint, reused in a ring.
        /// </summary>
        Point[] HistoryOfTotals = new Point[255];
        /// <summary>
        /// Marks which points of HistoryOfTotals have been written.
        /// </summary>
        bool[] HistorySet = new bool[255];
        /// <summary>
        /// Pixels of bar height per count in a bin; the totals trace is scaled by it too.
        /// </summary>
        int multiplier = 3;
        public int Multiplier
        {
            get { return multiplier; }
            set { multiplier = value; }
        }

        protected bool showThreshold = false;
        protected int threshold;
        protected Pen binPen = System.Drawing.Pens.Black;
        protected Pen thresholdPen = System.Drawing.Pens.Red;
        protected Pen currentTotalPen = System.Drawing.Pens.White;
        protected int lineWidth = 1;
        protected bool acummulate = false;
        /// <summary>
        /// When set, each bin is drawn in the colour its Remap gives for the bin index, in place of
        /// binPen.
        /// </summary>
        Bratetor.SolriTro.ColorMap BinColorMap;

        public void SetBinColorMap(Bratetor.SolriTro.ColorMap c)
        {
            BinColorMap = c;
        }

        public bool Acummulate
        {
            get { return acummulate; }
            set { acummulate = value; }
        }

        /// <summary>
        /// Only the wire Count writes these; they hold the highest X and Y reading of the last
        /// frame.
        /// </summary>
        public int xPeak;
        public int yPeak;

        public Color BinColor
        {
            get { return binPen.Color; }
            set { binPen = new Pen(value, LineWidth); }
        }

        public Color TotalColor
        {
            get { return currentTotalPen.Color; }
            set { currentTotalPen = new Pen(value, LineWidth); }
        }

        /// <summary>
        /// Rebuilds the bin and threshold pens at the new width; the totals pen keeps its own
        /// width.
        /// </summary>
        public int LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value;
            binPen = new Pen(BinColor, lineWidth);
            thresholdPen = new Pen(thresholdPen.Color, lineWidth);
            }
        }

        public Color ThresholdColor
        {
            get { return thresholdPen.Color; }
            set { thresholdPen = new Pen(value, LineWidth); }
        }

        bool showCurrentTotal = false;
        public bool ShowCurrentTotal
        {
            get { return showCurrentTotal; }
            set { showCurrentTotal = value; }
        }
        
        int totalValue = 0;

        int FrameCounter = 0;
        int totalHeight = 0;


        public bool ShowThreshold
        {
            get { return showThreshold; }
            set { showThreshold = value; }
        }

        public int Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }

        public int[] GetBins
        {
            get { return bin; }
        }


        /// <summary>
        /// Gives, for example, "Mean=12.3, StdDev=4.0".
        /// </summary>
        public string GetStatsString()
        {
            HistogramStats stats = GetStats();
            return "Mean=" + stats.Mean.ToString("#0.0") + ", StdDev=" + stats.StandardDeviation.ToString("#0.0");
        }

        /// <summary>
        /// Treats the bin index as the value and the bin count as its weight. Example: one count in
        /// bin 2 and one in bin 4 gives a total of 6, N of 2 and a mean of 3; the squared
        /// deviations sum to 2, and 2 / 2 under the root gives 1. The sum is divided by N rather
        /// than N - 1.
        /// </summary>
        public HistogramStats GetStats()
        {
            int N = 0;
            double STDDev = 0;
            double Mean = 0;

            totalValue = 0;
            for (int i = 0; i < bin.Length; i++)
            {
                totalValue += bin[i] * i;
                N += bin[i];
            }

            // With every bin empty, N is zero, and Mean and StandardDeviation come out as NaN.
            Mean = (double)totalValue / N;

            for (int i = 0; i < bin.Length; i++)
            {
                STDDev += bin[i] * Math.Pow(i - Mean, 2);
            }

            STDDev = Math.Sqrt(STDDev /= N);
            
            return new HistogramStats(STDDev, Mean, totalValue, xPeak, yPeak);
        }

        public class HistogramStats
        {
            public double StandardDeviation { get; set; }
            public double Mean { get; set; }
            public int XPeak;
            public int YPeak;
            public double TotalValue { get; set; }

            public HistogramStats(double STDDev, double mean, double total, int xPeak, int yPeak)
            {
                this.StandardDeviation = STDDev;
                this.Mean = mean;
                this.TotalValue = total;
                this.XPeak = xPeak;
                this.YPeak = yPeak;
            }
        }
        #endregion
        #region Overriden PaintEvent...
        /// <summary>
        /// Bar i sits at x = i * Width / bin.Length, so 256 bins on a width of 512 are 2 pixels
        /// apart. Each bar rises from Height - 2 by bin[i] * Multiplier pixels, and empty bins draw
        /// nothing.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            g = pe.Graphics;
            g.Clear(this.BackColor);

            if (BinColorMap != null)
            {
                for (int i = 0; i < bin.Length; i++)
                {
                    if(bin[i] > 0)
                    using (Pen mapPen = new Pen(BinColorMap.Remap(i)))
                        g.DrawLine(mapPen, (i * ((float)Width / bin.Length)), Height - 2, (i * ((float)Width / bin.Length)), Height - bin[i] * Multiplier - 2);
                }
            }
            else
            {
                for (int i = 0; i < bin.Length; i++)
                {
                    if (bin[i] > 0)
                        g.DrawLine(binPen, (i * ((float)Width / bin.Length)), Height - 2, (i * ((float)Width / bin.Length)), Height - bin[i] * Multiplier - 2);
                }
            }

            if (ShowThreshold)
            {
                // bin[threshold] is read here, so Threshold must be a valid bin index while
                // ShowThreshold is on.
                g.DrawLine(thresholdPen, threshold * ((float)Width / bin.Length), 0, threshold * ((float)Width / bin.Length), Height - bin[threshold] - 5);
            }

            if (ShowCurrentTotal)
            {
                // The counter wraps at the smaller of the width and 255; for example, a width of
                // 200 cycles it through 1 to 199 and then 0, one step per paint.
                FrameCounter = (FrameCounter + 1) % Math.Min(this.Width, HistoryOfTotals.Length);
                HistoryOfTotals[FrameCounter] = new Point(FrameCounter, this.Height - (int)((totalHeight * multiplier)));
                HistorySet[FrameCounter] = true;
                for (int i = 1; i < Math.Min(this.Width, HistoryOfTotals.Length); i++)
                {
                    if (HistorySet[i - 1] && HistorySet[i])
                        g.DrawLine(currentTotalPen, HistoryOfTotals[i - 1], HistoryOfTotals[i]);
                }
            }
        }
        #endregion
        #region Cosntructor..
        /// <summary>
        /// g starts as a control Graphics and is replaced by the paint Graphics on every OnPaint.
        /// </summary>
        public Histogram()
        {
            InitializeComponent();
            g = CreateGraphics();
        }
        #endregion
        #region Container support...
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Adds the control to the designer container so that it is disposed with it.
        /// </summary>
        public Histogram(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            g = CreateGraphics();
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
