/*
 * Draws a grid of sensor cells as a colour heat map inside a picture box, reading each cell's
 * value from a two-dimensional ushort buffer. The constructor records the sensor size, the
 * connected wire range and three orientation flags. Setting Rotate combines the chosen angle with
 * those flags to pick one of eight point-mapping methods and the grid's display size. reMap runs
 * on every resize and after each rotation change; it recomputes cell rectangles and rebuilds the
 * off-screen bitmap, its Graphics and the label font. OnPaint maps every display cell through the
 * chosen method into the buffer, paints it into that bitmap and then copies the bitmap to the
 * screen.
 */
using System;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;


namespace Bratetor.Widgets
{
    /// <summary>
    /// reMap rebuilds the cell array contents, bitmap, back buffer and font, and OnPaint and
    /// FindCell rely on all of them being in place, so reMap must have run before the first paint.
    /// </summary>
    public class CellDisplay : PictureBox
    {
        // if the user chooses to rotate the display then the underlying control is reinitialised

        ushort numSensorColumns;
        ushort numSensorRows;

        /// <summary>
        /// The wire numbers are 1-based and inclusive, so the span is last - first + 1. The mapping
        /// methods add first - 1 to turn a display index into a 0-based buffer index; for example,
        /// with first = 3 and last = 10 the span is 8 and display index 0 reads buffer index 2.
        /// </summary>
        ushort connectedWireXFirst;
        ushort connectedWireYFirst;
        ushort connectedWireXLast;
        ushort connectedWireYLast;

        /// <summary>
        /// This is the grid as drawn, which can differ from the wire span: odd quarter turns
        /// exchange the two counts.
        /// </summary>
        public ushort numDisplayColumns;    // public, may be changed if we apply a rotation operation to the display
        public ushort numDisplayRows;

        /// <summary>
        /// These flags feed the choice of mapping method and are also passed to each SensorCell,
        /// which uses them to number its tooltip.
        /// </summary>
        bool invertX;                       // inverts TX ordering when displaying Touch Test
        bool invertY;                       // inverts RX ordering when displaying Touch Test
        bool swapXY;                        // exchanges TX/RX when displaying Tap Map
      

        // Rotation delegate
        private delegate void rotateDelegateType(ref Point p);
        /// <summary>
        /// The delegate rewrites a display (column, row) point in place into buffer (X, Y) indexes,
        /// and OnPaint then reads myDataBuffer[p.Y, p.X].
        /// </summary>
        private rotateDelegateType rotateFunc;



        System.Windows.Forms.ToolTip cellLocationToolTip;

        /// <summary>
        /// gFrontBuffer is borrowed from each paint event and is not disposed here. gBackBuffer
        /// draws into bmp, and reMap owns it and replaces it.
        /// </summary>
        Graphics gFrontBuffer;
        Graphics gBackBuffer;

        #region class_constructor
        // M2 has 80xTX, 60xRX so we need non-square cells. M3 has 48xTX, 32xRX so we need square cells.

        public CellDisplay(
            ushort numColumnsOnController, 
            ushort numRowsOnController,
            bool new_invertX,
            bool new_invertY,
            bool new_swapXY)            : this( numColumnsOnController,numRowsOnController,
                                                (ushort) 1, numColumnsOnController, (ushort) 1, numRowsOnController,
                                                new_invertX, new_invertY, new_swapXY)
        {

        }

        /// <summary>
        /// The fields must be set before the display size is computed, and that size must exist
        /// before the cell array is built.
        /// </summary>
        public CellDisplay(
            ushort numColumnsOnController, 
            ushort numRowsOnController, 
            ushort connectedWireXFirstOnController,
            ushort connectedWireXLastOnController,
            ushort connectedWireYFirstOnController,
            ushort connectedWireYLastOnController,
            bool new_invertX,
            bool new_invertY,
            bool new_swapXY)
        {
            numSensorColumns = numColumnsOnController;
            numSensorRows = numRowsOnController;
             
            connectedWireXFirst = connectedWireXFirstOnController;
            connectedWireYFirst = connectedWireYFirstOnController;
             
            connectedWireXLast = connectedWireXLastOnController;
            connectedWireYLast = connectedWireYLastOnController;

            invertX = new_invertX;
            invertY = new_invertY;
            swapXY = new_swapXY;


            // first state of rotation variables
            rotateFunc = rotate0;
            // Before any rotation the display size equals the wire span; for example, X wires
            // 1..48 and Y wires 1..32 give 48 columns and 32 rows.
            numDisplayColumns = (ushort) (connectedWireXLast - connectedWireXFirst + 1);
            numDisplayRows =    (ushort) (connectedWireYLast - connectedWireYFirst + 1);

            // These SensorCells only fill the array until the first reMap, which replaces every
            // cell with one that has a real rectangle.
            InitialiseSensorCellArray();

            // Assigning Size here resizes the control, and OnResize then runs reMap, which creates
            // the bitmap and back buffer that OnPaint draws into.
            InitializeComponent();

            cellLocationToolTip = new ToolTip();

            // Double buffering stacks with the control's own bitmap, and OnPaint copies that
            // bitmap in one call.
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
                System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
                System.Windows.Forms.ControlStyles.DoubleBuffer, true);

        
        }
        #endregion class_constructor

        #region member_defintions

        #region rotate_and_rotate_variables
        // Rotate the supplied point
        private void rotate0(ref Point p)
        {
            // This is the identity mapping; only the wire offset is applied.
            int x = p.X;
            int y = p.Y;
            
            p.X = x;
            p.Y = y;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }
        /// <summary>
        /// This mapping is used when the column and row counts have been swapped, so
        /// numDisplayColumns is the Y span. With 32 display columns, display (0, 5) becomes buffer
        /// X = 5, Y = 31.
        /// </summary>
        private void rotate90(ref Point p)
        {
            int x = p.X;
            int y = p.Y;

            p.X = y;
            p.Y = numDisplayColumns - x - 1; ;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;        
        }
        /// <summary>
        /// Mirrors both axes, for example (0, 0) in a 48x32 grid becomes (47, 31).
        /// </summary>
        private void rotate180(ref Point p)
        {
            int x = p.X;
            int y = p.Y;
            
            p.X = numDisplayColumns - x - 1;
            p.Y = numDisplayRows - y - 1;
            
            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;      
        }
        /// <summary>
        /// This is the inverse quarter turn: with 32 display rows, display (5, 0) becomes buffer X
        /// = 31, Y = 5.
        /// </summary>
        private void rotate270(ref Point p)
        {
            int x = p.X;
            int y = p.Y;

            p.X = numDisplayRows - y - 1;
            p.Y = x;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;       
        }

            /* bonus FLIPPED rotations, used to swap the TX and RX axis in the tap map display*/ 

        private void rotate0Flipped(ref Point p)
        {
            // Mirrors only the X axis, so it gives the case where only X is inverted.
            int x = p.X;
            int y = p.Y;
            
            p.X = numDisplayColumns - x - 1;
            p.Y = y;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }
        private void rotate90Flipped(ref Point p)
        {
            // Transposes the point and mirrors both axes, which is a reflection across the
            // anti-diagonal.
            int x = p.X;
            int y = p.Y;
            
            p.X = numDisplayRows - y - 1;
            p.Y = numDisplayColumns - x - 1;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }
        private void rotate180Flipped(ref Point p)
        {
            // Mirrors only the Y axis, so it gives the case where only Y is inverted.
            int x = p.X;
            int y = p.Y;
            
            p.X = x;
            p.Y = numDisplayRows - y - 1;
            
            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }
        private void rotate270Flipped(ref Point p)
        {
            // A plain transpose with no mirroring: display (column, row) reads buffer (row,
            // column).
            int x = p.X;
            int y = p.Y;
            
            p.X = y;
            p.Y = x;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }


        /// <summary>
        /// Setting this property discards the cell array, picks a new mapping, resizes the grid and
        /// recomputes the layout. Reading it returns the last angle that was set.
        /// </summary>
        public ScreenOrientation Rotate
        {
            set
            {
                // The old array is dropped because the grid's dimensions may change;
                // SetNewRotations allocates the new one.
                cell = null;
                rotate = value;
                SetNewRotations();
            }

            get
            {
                return rotate;
            }
        }

        /// <summary>
        /// The angle gives a quarter-turn count from 0 to 3. The three flags then add a further
        /// turn count and decide whether a mirrored variant is used. The total is taken modulo 4 to
        /// pick the delegate, and its parity decides whether the grid's axes are swapped.
        /// </summary>
        private void SetNewRotations()                      // we're manipulating 2 vars in here, rotation & flipped, so making it a 'simple' if() statement was proving too complex. Turned it into a switch statment instead ...
        {
            int rotateBy = 0;
            bool flipped = false;

            switch (rotate)
            {
                case ScreenOrientation.Angle0:
                    rotateBy = 0;
                    break;
                case ScreenOrientation.Angle90:
                    rotateBy = 1;
                    break;
                case ScreenOrientation.Angle180:
                    rotateBy = 2;
                    break;
                case ScreenOrientation.Angle270:
                    rotateBy = 3;
                    break;
            }

            // Without swapXY, inverting one axis selects a mirrored mapping, and inverting both
            // adds a half turn. For example, Angle0 with only invertY gives 2 and flipped, which
            // is rotate180Flipped and mirrors Y.
            if (swapXY == false)
            {
                // trivial case, don't swap X and Y BUT modify rotation according to inversions, see NUML-5870
                if (invertX == false)
                {
                    if (invertY == false)
                    { rotateBy = rotateBy; flipped = false; }
                    else
                    { rotateBy += 2; flipped = true; }
                }
                else
                {
                    if (invertY == false)
                    { rotateBy = rotateBy; flipped = true; }
                    else
                    { rotateBy += 2; flipped = false; }
                }

            }
            else
            {
                // 1 of 4 possible cases, depending on invertX and invertY

                if (invertX == false)
                {
                    // With swapXY the count becomes odd, so the grid's axes are always exchanged.
                    // For example, Angle0 with no inversions gives 3 and flipped, which is
                    // rotate270Flipped, a plain transpose.
                    if (invertY == false)
                    { rotateBy += 3; flipped = true; }
                    else
                    { rotateBy += 3;  flipped = false; }
                }
                else
                {
                    if (invertY == false)
                    { rotateBy++;  flipped = false; }
                    else
                    { rotateBy++;  flipped = true; }
                }
            }

            // rotateBy can reach 6 (Angle270 plus 3), so the modulo wraps it back into 0..3.
            if (flipped == false)
            {
                switch (rotateBy % 4)
                {
                    case 0:
                        rotateFunc = rotate0;
                        break;
                    case 1:
                        rotateFunc = rotate90;
                        break;
                    case 2:
                        rotateFunc = rotate180;
                        break;
                    case 3:
                        rotateFunc = rotate270;
                        break;
                }
            }
            else
            {
                switch (rotateBy % 4)
                {
                    case 0:
                        rotateFunc = rotate0Flipped;
                        break;
                    case 1:
                        rotateFunc = rotate90Flipped;
                        break;
                    case 2:
                        rotateFunc = rotate180Flipped;
                        break;
                    case 3:
                        rotateFunc = rotate270Flipped;
                        break;
                }
            }

            // For example, Angle90 with no flags gives rotateBy = 1. The grid then shows the Y
            // span as its columns and the X span as its rows: 48 by 32 wires are drawn as 32
            // columns and 48 rows.
            if ((rotateBy & 1) == 0)
            {
                // even rotation, no swap
                numDisplayColumns = (ushort)(connectedWireXLast - connectedWireXFirst + 1);
                numDisplayRows = (ushort)(connectedWireYLast - connectedWireYFirst + 1);
            }
            else
            {
                // odd rotation, axis orientation has been swapped
                numDisplayColumns = (ushort)(connectedWireYLast - connectedWireYFirst + 1);
                numDisplayRows = (ushort)(connectedWireXLast - connectedWireXFirst + 1);
            }


            // reinitialise cell display / allow re-sizing
            cell = new SensorCell[numDisplayColumns, numDisplayRows];

            reMap();
        }
        #endregion rotate_and_rotate_variables

        /// <summary>
        /// It defaults to Angle0, which matches the rotate0 delegate set in the constructor.
        /// </summary>
        private ScreenOrientation rotate;

        public bool ShowIndexing
        {
            set { showIndexing = value; }
            get { return showIndexing; }
        }

        #region showDataValues
        public bool ShowDataValues
        {
            set { showDataValues = value; }
            get { return showDataValues; }
        }
        #endregion showDataValues

        #region heatMapColor
        /// <summary>
        /// A value at or above this maps to full red; it must not be zero, or HeatMapColor's
        /// division throws.
        /// </summary>
        private ushort heatMapColor_MaxValue = 0xFF;
        public ushort HeatMapColor_MaxValue
        {
            set { heatMapColor_MaxValue = value; }
            get { return heatMapColor_MaxValue; }
        }

        /// <summary>
        /// Values at or below this threshold are painted black instead of on the colour scale.
        /// </summary>
        private ushort heatMapColor_MinValueToShow;

        public ushort HeatMapColor_MinValueToShow
        {
            get { return heatMapColor_MinValueToShow; }
            set { heatMapColor_MinValueToShow = value; }
        }

        #endregion heatMapColor
        
        #region forceFit
        /// <summary>
        /// When true, cells stretch to fill the control's width and height; when false, reMap uses
        /// the remainder rule shown in its else branch.
        /// </summary>
        private bool forceFit = true;
        public bool ForceFit
        {
            set { forceFit = value; }
            get { return forceFit; }
        }
        #endregion forceFit

        #region cellPadding
        /// <summary>
        /// This is the gap in pixels between neighbouring cells, applied both in the layout and in
        /// the hit test.
        /// </summary>
        private int cellPadding;

        public int CellPadding
        {
            get { return cellPadding; }
            set { cellPadding = value; }
        }

        #endregion cellPadding

        #region initialiseCellArray
        /// <summary>
        /// Allocates the grid as [column, row] and fills it with cells whose rectangles are still
        /// empty.
        /// </summary>
        private void InitialiseSensorCellArray()
        {
            cell = new SensorCell[numDisplayColumns, numDisplayRows];
            for (ushort columnIndex = 0; columnIndex < numDisplayColumns; columnIndex++)
            {
                for (ushort rowIndex = 0; rowIndex < numDisplayRows; rowIndex++)
                {
                    cell[columnIndex, rowIndex] = new SensorCell(
                        columnIndex, rowIndex,
                        numDisplayColumns,numDisplayRows,
                        invertX, invertY, swapXY);
                }
            }
        }
        #endregion initialiseCellArray

        #region displayTooltip

        /// <summary>
        /// The tooltip stays for 2000 ms. Nothing is shown when the point misses every cell or when
        /// the cell's text is empty, which happens for every cell when swapXY is set.
        /// </summary>
        public void DisplayCellToolTip(Point mouseClickLocation)
        {
            /* displays the TX / RX co-ordinates of the cell under the mouse */
            SensorCell cellNewLocation = FindCell(mouseClickLocation.X, mouseClickLocation.Y);
           if ( cellNewLocation != null && cellNewLocation.toolTipText != "" )
                cellLocationToolTip.Show(cellNewLocation.toolTipText, this, cellNewLocation.LocationOnScreen(), 2000);

        }

        /// <summary>
        /// The hit test assumes every cell is the same size as cell [0, 0], which holds because
        /// reMap gives each cell the same width and height. It returns null when the point falls in
        /// the padding or outside the grid.
        /// </summary>
        private SensorCell FindCell(int x, int y)
        {
            Rectangle baseRect = cell[0, 0].rectangle;

            for (int i = 0; i < numDisplayColumns; i++)
            {
                // The comparisons are strict, so a point exactly on a cell's left or right edge
                // matches no cell. With width 14 and padding 1, column 2 accepts x from 31 to 43.
                if ((baseRect.Width + CellPadding) * i < x && (baseRect.Width + CellPadding) * i + baseRect.Width > x)
                    for (int j = 0; j < numDisplayRows; j++)
                    {
                        if ((baseRect.Height + CellPadding) * j < y && (baseRect.Height + CellPadding) * j + baseRect.Height > y)
                        {
                            return cell[i, j];
                        }   
                    }
            }
            return null;
        }
        #endregion displayTooltip

        #region OnResize
        /// <summary>
        /// The base handler runs first, then the layout is recomputed for the new size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            reMap();
        }

        #endregion OnResize

        #region remap
        /// <summary>
        /// Cell sizes are always rounded down to whole pixels. The bitmap, back buffer and font are
        /// replaced, and every cell is rebuilt with its rectangle.
        /// </summary>
        private void reMap()
        {
            double cellWidthFloat = 0;
            double cellHeightFloat = 0;

            ushort cellWidth = 0;
            ushort cellHeight = 0;

            double availableWidth = this.Width;
            double availableHeight = this.Height;

            if (ForceFit)
            {
                // With ForceFit, one padding per column is removed first; for example, width 727,
                // 48 columns and padding 1 give (727 - 48) / 48 = 14.1, so each cell is 14 pixels
                // wide.
                availableWidth -= (numDisplayColumns * CellPadding);
                availableHeight -= (numDisplayRows * CellPadding);

                cellWidthFloat = availableWidth / numDisplayColumns;
                cellHeightFloat = availableHeight / numDisplayRows;
            }
            else
            {
                // Without ForceFit, the remainder of the width modulo (columns + padding) is
                // removed before dividing; for example, 727 % 49 = 41 leaves 686, and 686 / 48
                // truncates to 14.
                availableWidth -= this.Width % (numDisplayColumns + CellPadding);
                availableHeight -= this.Height % (numDisplayRows + CellPadding);

                cellWidthFloat = (int)(availableWidth / numDisplayColumns);
                cellHeightFloat = (int)(availableHeight / numDisplayRows);
            }

            // deliberately round down so that we can actually have a display that works if invalid width/height is supplied

            cellWidthFloat = Math.Floor(cellWidthFloat);
            cellHeightFloat = Math.Floor(cellHeightFloat);

            cellWidth = (ushort)cellWidthFloat;
            cellHeight = (ushort)cellHeightFloat;

            // The old objects are disposed before they are replaced, so repeated resizes do not
            // keep bitmaps and fonts alive.
            if (gBackBuffer != null)
                gBackBuffer.Dispose();
            if (bmp != null)
                bmp.Dispose();
            if (stringFont != null)
                stringFont.Dispose();

            // A zero-sized control cannot back a bitmap, so a fixed fallback size is used instead.
            if (this.Width != 0 && this.Height != 0)
                bmp = new Bitmap(this.Width, this.Height);
            else
                bmp = new Bitmap(1280, 1024);

            gBackBuffer = Graphics.FromImage(bmp);

            // The label font size steps up as the control gets wider, and the widest case also
            // depends on the sensor column count.
            if (this.Width > 1460)
            {
                if (numSensorColumns == 80)  // M2
                    stringFont = new Font("Arial Narrow", 8.5f);
                else
                    stringFont = new Font("Arial Narrow", 6);
            }
            else if (this.Width > 1360)
                stringFont = new Font("Arial Narrow", 8);
            else
                stringFont = new Font("Arial Narrow", 7);


            // New SensorCells replace the old ones, so their tooltip text matches the current
            // display size.
            for (ushort columnIndex = 0; columnIndex < numDisplayColumns; columnIndex++)
                for (ushort rowIndex = 0; rowIndex < numDisplayRows; rowIndex++)
                {
                    cell[columnIndex, rowIndex] = new SensorCell(
                        columnIndex,
                        rowIndex,
                        numDisplayColumns,
                        numDisplayRows,
                        invertX,
                        invertY,
                        swapXY);

                    cell[columnIndex, rowIndex].rectangle.Width = cellWidth;
                    cell[columnIndex, rowIndex].rectangle.Height = cellHeight;

                    // Each cell steps by its size plus the padding: column 3 with width 14 and
                    // padding 1 starts at x = 45.
                    cell[columnIndex, rowIndex].rectangle.X = columnIndex * cellWidth + columnIndex * CellPadding;
                    cell[columnIndex, rowIndex].rectangle.Y = rowIndex * cellHeight + rowIndex * CellPadding;
                } 
        }
        #endregion remap

        #region setDataBuffer
        /// <summary>
        /// The buffer is indexed [Y, X], that is, row first, in sensor wire order rather than
        /// display order.
        /// </summary>
        private ushort[,] myDataBuffer;

        /// <summary>
        /// Only the array reference is stored, not a copy, so later writes by the caller show up on
        /// the next paint. That same array object is also used as the paint lock.
        /// </summary>
        public void SetDataBuffer(ref ushort[,] newDataBuffer)
        {
            myDataBuffer = newDataBuffer;
        }
        #endregion setDataBuffer

        #region heatMapColor_Generate
        /// <summary>
        /// Maps a value linearly from green at 0 to red at HeatMapColor_MaxValue, and returns
        /// opaque black when the value does not exceed the minimum threshold.
        /// </summary>
        public Color HeatMapColor(ushort value)
        {
            // max 255 is red
            // min 0 is green

            Color newColor;

            int A = 255;
            int R = 0;
            int G = 0;
            int B = 0;


            // The comparison is strict, so a value exactly equal to the minimum is still painted
            // black.
            if (value > heatMapColor_MinValueToShow)  // only show the value if it gets to here...
            {
                // Decimal is used for the division, so a maximum of zero throws
                // DivideByZeroException instead of producing infinity.
                Decimal normalised = value;
                normalised /= heatMapColor_MaxValue;

                // normalise from 0 - 1
                if (normalised < 0) { normalised = 0; }
                if (normalised > 1) { normalised = 1; }

                // For example, a maximum of 255 and a value of 64 give n = 0.251, so R = 64 and G
                // = 191. Values above the maximum clamp to pure red.
                R = Convert.ToByte(255 * normalised);
                G = Convert.ToByte(255 * (1 - normalised));
                B = 0;

                newColor = Color.FromArgb(A, R, G, B);

            }
            else
                newColor = Color.Black;

            return newColor;
        }
            
        #endregion heatMapColor_Generate


        #region onpaint
        /// <summary>
        /// Grid ticks and numeric labels are both on by default.
        /// </summary>
        private bool showIndexing = true;
        private bool showDataValues = true;

        /// <summary>
        /// Everything is drawn into the bitmap and then copied to the screen in one call, so the
        /// back buffer must already exist from reMap.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            this.SuspendLayout();

            base.OnPaint(pe);
            // The screen Graphics is only valid during this paint event.
            gFrontBuffer = pe.Graphics;

            // The bitmap is cleared first so that nothing from the previous frame shows through.
            gBackBuffer.Clear(System.Drawing.Color.Black);

            SolidBrush cellBrush;

            int textOffsetX;
            int textOffsetY;

            // The text offsets nudge each label within its cell and depend on the sensor column
            // count.
            if (numSensorColumns == 80)
            {
                textOffsetX = -1;
                textOffsetY = 1;
            }
            else
            {
                textOffsetX = -2;
                textOffsetY = -1;
            }

            // Without data, each cell is painted black and labelled in red with its row-major
            // index.
            if (myDataBuffer == null)
            {
                for (int columnIndex = 0; columnIndex < numDisplayColumns; columnIndex++)
                {
                    for (int rowIndex = 0; rowIndex < numDisplayRows; rowIndex++)
                    {
                        // For example, with 32 rows, cell (2, 5) is labelled 2 * 32 + 5 = 69.
                        thisCellValue = (ushort)((columnIndex * numDisplayRows) + rowIndex);

                        cellBrush = new SolidBrush(Color.Black);

                        Point p = new Point(columnIndex, rowIndex);

                        rotateFunc(ref p);

                        gBackBuffer.FillRectangle(cellBrush, cell[columnIndex, rowIndex].rectangle);
                        cellBrush.Dispose();

                        if (ShowDataValues)
                            gBackBuffer.DrawString(thisCellValue.ToString(),
                                stringFont, Brushes.Red,
                                (float)(cell[columnIndex, rowIndex].rectangle.X + textOffsetX), 
                                (float)(cell[columnIndex, rowIndex].rectangle.Y + textOffsetY));
                    }
                }
            }
            else        // have data, need to colour cells etc
            {
                #region getscaler
                // find biggest value in myDataBuffer, if it's <1000, set scaler to 1 (show raw counts) otherwise set it to 10

                int ShowValueScaler = 1;
                // Only when the sensor has more than 80 columns is the largest valid value found,
                // and a maximum of 1000 or more makes every label show the value divided by 10.
                if (numSensorColumns > 80)
                {
                    int currentMax = 0;

                    // The buffer array itself is the lock object, so any other code that writes to
                    // it must lock the same array for the reads here to be consistent.
                    lock (myDataBuffer)       // need to do this because we re-use same thread to display other things and we get exception calls from mutliple-threads accessing same resource (even if we're only reading from it)
                    {
                        for (int columnIndex = 0; columnIndex < numDisplayColumns; columnIndex++)
                        {
                            for (int rowIndex = 0; rowIndex < numDisplayRows; rowIndex++)
                            {
                                Point p = new Point(columnIndex, rowIndex);

                                rotateFunc(ref p);

                                thisCellValue = myDataBuffer[p.Y, p.X];
                                // Values of 32767 or more are left out of the maximum, so they
                                // cannot force the labels into the scaled mode.
                                if (thisCellValue > currentMax && thisCellValue < 32767)        // need to discount 'invalid' values, they become 'max' when rotated
                                    currentMax = thisCellValue;
                            }
                        }
                    }

                    // For example, a maximum of 1234 sets the divisor to 10, so that cell is
                    // labelled 123.
                    if (currentMax >= 1000)
                        ShowValueScaler = 10;
                }
                #endregion getscaler

                Pen gridPen = new Pen(Color.Black, 1.0f);
                // The tick length is one sixth of a cell's width; for example, a 14-pixel cell
                // gives 2-pixel ticks.
                int gridSize = cell[0, 0].rectangle.Width / 6;

                for (int columnIndex = 0; columnIndex < numDisplayColumns; columnIndex++)
                {
                    for (int rowIndex = 0; rowIndex < numDisplayRows; rowIndex++)
                    {
                        // The lock is taken per cell, so other threads can get in between cells
                        // during a single paint.
                        lock (myDataBuffer)       // need to do this because we re-use same thread to display other things and we get exception calls from mutliple-threads accessing same resource (even if we're only reading from it)
                        {
                            Point p = new Point(columnIndex, rowIndex);

                            rotateFunc(ref p);

                            thisCellValue = myDataBuffer[p.Y,p.X]; 

                            cellColor = HeatMapColor(thisCellValue);

                            cellBrush = new SolidBrush(cellColor);

                            gBackBuffer.FillRectangle(cellBrush, cell[columnIndex, rowIndex].rectangle);
                            cellBrush.Dispose();

                            // Zero values get no label. The colour was chosen from the raw value,
                            // but the label uses the scaled value.
                            if (ShowDataValues && myDataBuffer[p.Y, p.X] != 0)
                            {
                                #region drawText
                                int showValueOnCell = (int)(thisCellValue/ShowValueScaler);

                                // The "00" format pads to at least two digits, and a two-digit
                                // result gets a leading space: 5 becomes " 05" and 123 stays
                                // "123".
                                string s = showValueOnCell.ToString("00");
                                if (s.Length == 2)
                                    s = " " + s;

                                gBackBuffer.DrawString(s,
                                    stringFont, Brushes.Black,
                                    (float)(cell[columnIndex, rowIndex].rectangle.X + textOffsetX), 
                                    (float)(cell[columnIndex, rowIndex].rectangle.Y + textOffsetY));
                                #endregion drawText
                            }

                            if (showIndexing)
                            {
                                // Every 8th column and row gets a short black L at its top-left
                                // corner, which marks the grid in blocks of 8.
                                if (columnIndex % 8 == 0 || rowIndex % 8 == 0)
                                {
                                    Point topLeft = cell[columnIndex, rowIndex].rectangle.Location;

                                    gBackBuffer.DrawLine(gridPen, topLeft.X, topLeft.Y, topLeft.X + gridSize, topLeft.Y);
                                    gBackBuffer.DrawLine(gridPen, topLeft.X, topLeft.Y, topLeft.X, topLeft.Y + gridSize);
                                }
                            }
                        }
                    }
                }
                gridPen.Dispose();
            }

            // A single unscaled copy puts the finished frame on screen.
            gFrontBuffer.DrawImageUnscaled(bmp, 0, 0);

            this.ResumeLayout();
        }
        #endregion OnPaint


        #endregion member_definitions

        #region class_deconstructor

        /// <summary>
        /// The designer container is disposed only on explicit disposal, and the base class
        /// releases the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion class_deconstructor



        #region auto_generated_by_designer


        private System.ComponentModel.IContainer components;

        /// <summary>
        /// This sets the control's default size of 727 by 368, which triggers the first layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Name = "CellDisplay";
            this.Size = new System.Drawing.Size(727, 368);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// The cells are indexed [column, row] in display order, unlike the data buffer, which is
        /// indexed [Y, X] in sensor order.
        /// </summary>
        SensorCell[,] cell;

        /// <summary>
        /// This initial font is disposed and replaced on the first reMap.
        /// </summary>
        private Font stringFont = new Font("Arial Narrow", 7);

        #endregion auto_generated_by_designer

        /// <summary>
        /// The bitmap is the back buffer's drawing surface; reMap creates it at the control's size.
        /// </summary>
        Bitmap bmp;

        #region vars_for_paint
        /// <summary>
        /// These are scratch values shared by OnPaint's loops; they carry no state between paints.
        /// </summary>
        ushort thisCellValue;
        Color cellColor;
        #endregion vars_for_paint

    }



    #region Class_SensorCell
    /// <summary>
    /// Holds one grid cell's pixel rectangle, its display indexes and the wire label shown in its
    /// tooltip.
    /// </summary>
    class SensorCell
    {
        /// <summary>
        /// reMap sets the position and size; the constructor leaves it empty.
        /// </summary>
        internal Rectangle rectangle;
        /// <summary>
        /// These indexes are the unmodified display column and row, used only to place the tooltip.
        /// </summary>
        int txWireIndex;
        int rx_WireIndex;
        internal string toolTipText;
   
        ushort numDisplayColumns;
        ushort numDisplayRows;

        bool invertX;
        bool invertY;
        bool swapXY;
  

        #region SensorCell_constructor
        /// <summary>
        /// Builds a 1-based wire label from the display indexes, counting from the far end on an
        /// inverted axis.
        /// </summary>
        public SensorCell(ushort x, ushort y, 
            ushort new_numDisplayColumns, ushort new_numDisplayRows,
            bool new_invertX,
            bool new_invertY,
            bool new_swapXY)
        {
            numDisplayColumns = new_numDisplayColumns;
            numDisplayRows = new_numDisplayRows;

            invertX = new_invertX;
            invertY = new_invertY;
            swapXY = new_swapXY;

            // The raw indexes are kept before x and y are rewritten below for the label.
            txWireIndex = x;
            rx_WireIndex = y;

            // FLIP; I need to know what TX/RX to show on the tooltip if flipped ...
            if (invertX)
                if (numDisplayColumns >= x)
                    x = (ushort)(numDisplayColumns - x);
                else
                    x = 0xFFFF;
            else
                x++;

            // A normal axis labels index i as i + 1. An inverted axis labels it count - i: with 48
            // columns, index 0 shows 48 and index 47 shows 1. An index past the count gives
            // 0xFFFF.
            if (invertY)
                if (numDisplayRows >= y)
                    y = (ushort)(numDisplayRows - y);
                else
                    y = 0xFFFF;
            else
                y++;

            // With swapXY the text stays empty, so DisplayCellToolTip shows nothing for this cell.
            if (swapXY == false)
                toolTipText = string.Format("TX:{0},RX:{1}", x, y);     // don't want indexes here!!
            else
                toolTipText = "";

            // The rectangle starts empty; reMap later sets its size and position.
            rectangle = new Rectangle(0, 0, 0, 0);


        }
        #endregion SensorCell_constructor

        #region location_on_screen
        /// <summary>
        /// Multiplies the display indexes by the cell size and leaves out CellPadding, giving a
        /// point relative to the control that the tooltip is shown at.
        /// </summary>
        public Point LocationOnScreen()
        {
            Point p = new Point();

            p.X = txWireIndex * rectangle.Width;
            p.Y = rx_WireIndex * rectangle.Height;

            return p;
        }
        #endregion location_on_screen


    }
    #endregion class_sensorCell

}
