/*
 * Draws a rectangular grid of ushort sensor readings as a heat map in two layers. The first is a
 * zoomed view of 40-pixel cells, painted into a back-buffer bitmap that covers the control. The
 * second is a small bird's-eye bitmap of the whole grid, laid over it at one of six spots. OnPaint
 * walks every display cell, maps it through the delegate chosen by SetNewRotations to a [row,
 * column] index into the array given to SetDataBuffer, colours it with HeatMapColor and draws it
 * in both layers. Clicks and nudges only store pending zoom offsets, which OnPaint adopts at its
 * start; resizes and moves rebuild the back buffer through reMap, while rotation and zoom changes
 * drop the bird's-eye bitmap so the next paint rebuilds it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bratetor.SolriTro
{
    public class CellDisplay : PictureBox
    {
        private ushort numSensorColumns;
        private ushort numSensorRows;
        /// <summary>
        /// First and last connected wire on each axis, 1-based and inclusive. The display spans
        /// last - first + 1 cells, and every rotate function adds first - 1, so X wires 5..20 give
        /// 16 columns and, under rotate0, display column 0 reads buffer column 4.
        /// </summary>
        private ushort connectedWireXFirst;
        private ushort connectedWireYFirst;
        private ushort connectedWireXLast;
        private ushort connectedWireYLast;
        /// <summary>
        /// Display grid size after rotation; SetNewRotations swaps the X and Y spans when the total
        /// number of quarter turns is odd.
        /// </summary>
        public ushort numDisplayColumns;
        public ushort numDisplayRows;
        /// <summary>
        /// Whole 40-pixel cells that fit in the control, e.g. 727 x 368 pixels gives 18 columns and
        /// 9 rows; sets the zoom window size and the half-window used to centre it.
        /// </summary>
        private int ZoomCellsVertical;
        private int ZoomCellsHorizontal;
        private const int CellPixDimReqd = 40;

        private string controlText;
        private bool invertX;
        private bool invertY;
        private bool swapXY;

        private delegate void rotateDelegateType(ref Point p);
        /// <summary>
        /// Starts as rotate0, so the invert and swap flags only change the mapping once Rotate is
        /// assigned and SetNewRotations runs.
        /// </summary>
        private rotateDelegateType rotateFunc;

        private ToolTip cellLocationToolTip;

        private Graphics gFrontBuffer;
        /// <summary>
        /// Draws into mainRawDataBitmap; only reMap creates it, and OnPaint uses it without a null
        /// check.
        /// </summary>
        private Graphics gBackBuffer;

        private ScreenOrientation rotate;

        #region config file parameters

        /// <summary>
        /// Static, so one setting covers every instance: fadeInHeatMap selects HeatMapColor500 and
        /// blueHeatMap moves its green channel into blue.
        /// </summary>
        public static bool blueHeatMap = false;
        public static bool fadeInHeatMap = false;

        #endregion

        private int zoomLevel;

        /// <summary>
        /// Sensor readings indexed [row, column], that is [Y wire - 1, X wire - 1]; OnPaint locks
        /// this array while reading from it.
        /// </summary>
        private ushort[,] myDataBuffer;

        /// <summary>
        /// Pixels per cell in the bird's-eye view; starts at 8, the constructor halves it for
        /// larger grids and toggleZoom adds to it.
        /// </summary>
        private int BirdsEyeScale = 8;
        private int birdEyeLocIndex;
        private Point birdEyeLocation = new Point(10, 10);

        private Bitmap mainRawDataBitmap;

        private ushort thisCellValue;
        private Color cellColor;

        private Bitmap birdsEyeView_Bmp;
        private SolidBrush shade;

        Graphics birdsEyeView_BmpBuffer;
        /// <summary>
        /// ZoomX/YOffset are the top-left cell of the zoom view used while drawing; the newZoom
        /// pair hold the pending value from CentreZoom or nudgeBirdsEye and are copied over at the
        /// start of each OnPaint.
        /// </summary>
        private int ZoomXOffset;
        private int ZoomYOffset;
        int newZoomXOffset;
        int newZoomYOffset;

        /// <summary>
        /// Dotted outline of the zoom window on the bird's-eye view, in bird's-eye pixels.
        /// </summary>
        Rectangle birdEyeView_ZoomedArea;
        Rectangle birdEyeView_OuterRectangle;

        /// <summary>
        /// Uses every wire: X wires 1..columns and Y wires 1..rows.
        /// </summary>
        public CellDisplay(ushort numColumnsOnController, ushort numRowsOnController, bool new_invertX, bool new_invertY, bool new_swapXY, string birdseyeControlText)
            :
            this(numColumnsOnController, numRowsOnController, 1, numColumnsOnController, 1, numRowsOnController, new_invertX, new_invertY, new_swapXY, birdseyeControlText)
        {

        }

        public CellDisplay(
                    ushort numColumnsOnController, ushort numRowsOnController,
                    ushort connectedWireXFirstOnController, ushort connectedWireXLastOnController,
                    ushort connectedWireYFirstOnController, ushort connectedWireYLastOnController,
                    bool new_invertX, bool new_invertY, bool new_swapXY, string birdseyeControlText = ""
            )
        {
            // Attached before InitializeComponent sets Size, so that size change, like any later
            // resize or move, can run reMap and create the back buffer OnPaint needs.
            Resize += CellDisplay2_SizeCheck;
            Move += CellDisplay2_SizeCheck;

            numSensorColumns = numColumnsOnController;
            numSensorRows = numRowsOnController;
            connectedWireXFirst = connectedWireXFirstOnController;
            connectedWireYFirst = connectedWireYFirstOnController;
            connectedWireXLast = connectedWireXLastOnController;
            connectedWireYLast = connectedWireYLastOnController;

            invertX = new_invertX;
            invertY = new_invertY;
            swapXY = new_swapXY;

            controlText = birdseyeControlText;

            rotateFunc = rotate0; //set to default rotation

            numDisplayColumns = (ushort)(connectedWireXLast - connectedWireXFirst + 1);
            numDisplayRows = (ushort)(connectedWireYLast - connectedWireYFirst + 1);

            //shrink scale when there are more columns or rows
            if (numDisplayColumns > 160 || numDisplayRows > 160)
            {
                // With more than 160 columns or rows both tests pass and the scale goes 8, then 4,
                // then 2; with 81..160 only the second passes, giving 4.
                BirdsEyeScale /= 2;
            }

            if (numDisplayColumns > 80 || numDisplayRows > 80)
            {
                BirdsEyeScale /= 2;
            }

            // Uses the size the control has before InitializeComponent sets the designer size;
            // reMap recomputes these counts on every resize.
            this.InitialiseSensorCellArray();
            this.InitializeComponent();

            cellLocationToolTip = new System.Windows.Forms.ToolTip();

            // All drawing happens in OnPaint, which copies its own bitmaps onto the screen
            // Graphics.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        private Font ValueFont = new Font("Arial Narrow", 12);
        private Font LocFont = new Font("Arial Narrow", 08);

        /// <summary>
        /// Identity mapping apart from the shift to the first connected wire.
        /// </summary>
        private void rotate0(ref Point p)
        {
            int x = p.X;
            int y = p.Y;

            p.X = x;
            p.Y = y;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }

        /// <summary>
        /// Quarter turn: display column x becomes buffer row numDisplayColumns - x - 1 and display
        /// row y becomes the buffer column. With 3 display columns and 4 rows, display cell (0,0)
        /// reads buffer [2, 0].
        /// </summary>
        private void rotate90(ref Point p)
        {
            int x = p.X;
            int y = p.Y;

            p.X = y;
            p.Y = numDisplayColumns - x - 1;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }

        /// <summary>
        /// Half turn with both axes reversed: with 4 by 3 display cells, cell (0,0) reads buffer
        /// [2, 3].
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
        /// Three quarter turns: display row y becomes buffer column numDisplayRows - y - 1 and
        /// display column x becomes the buffer row.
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

        /// <summary>
        /// Mirror of rotate0: columns reversed, rows kept.
        /// </summary>
        private void rotate0Flipped(ref Point p)
        {
            int x = p.X;
            int y = p.Y;

            p.X = numDisplayColumns - x - 1;
            p.Y = y;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }

        /// <summary>
        /// Both axes reversed and swapped, the mirror image of a quarter turn.
        /// </summary>
        private void rotate90Flipped(ref Point p)
        {
            int x = p.X;
            int y = p.Y;

            p.X = numDisplayRows - y - 1;
            p.Y = numDisplayColumns - x - 1;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }

        /// <summary>
        /// Rows reversed, columns kept; the mirror image of rotate180.
        /// </summary>
        private void rotate180Flipped(ref Point p)
        {
            int x = p.X;
            int y = p.Y;

            p.X = x;
            p.Y = numDisplayRows - y - 1;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }

        /// <summary>
        /// Plain transpose: display column x reads buffer row x and display row y reads buffer
        /// column y; SetNewRotations picks this when swapXY is the only flag set at Angle0.
        /// </summary>
        private void rotate270Flipped(ref Point p)
        {
            int x = p.X;
            int y = p.Y;

            p.X = y;
            p.Y = x;

            p.X += connectedWireXFirst - 1;
            p.Y += connectedWireYFirst - 1;
        }

        public ScreenOrientation Rotate
        {
            get { return rotate; }
            // Every assignment rebuilds the mapping, the display size and the bitmaps, even when
            // the value is unchanged.
            set
            {
                rotate = value;
                SetNewRotations();
            }
        }

        /// <summary>
        /// Folds the screen orientation and the invert and swap flags into a count of quarter turns
        /// plus a mirror flag, then picks one of eight mappings from Zeroes % 4. Example: Angle90
        /// with invertX and invertY and no swap gives 1 + 2 = 3 turns, unmirrored, so rotate270.
        /// </summary>
        private void SetNewRotations()
        {
            int Zeroes = 0;
            bool newFlipped = false;

            // Orientations outside the four cases leave Zeroes at 0.
            switch (rotate)
            {
                case ScreenOrientation.Angle0:
                    Zeroes = 0;
                    break;
                case ScreenOrientation.Angle90:
                    Zeroes = 1;
                    break;
                case ScreenOrientation.Angle180:
                    Zeroes = 2;
                    break;
                case ScreenOrientation.Angle270:
                    Zeroes = 3;
                    break;

            }
            //re adjust the rotations per the flip values
            if (swapXY == false)
            { //no xy swap

                // Without a swap, inverting one axis is a mirror and inverting both is a half
                // turn; with a swap, the cases add 1 or 3 turns and set or clear the mirror.
                if (invertX == false)
                {
                    if (invertY == false)
                    {
                        //cool no rotation
                        Zeroes += 0;
                        newFlipped = false;
                    }
                    else
                    {
                        Zeroes += 2;
                        newFlipped = true;
                    }
                }
                else
                {
                    //invert X so 
                    if (invertY == false)
                    {
                        Zeroes += 0;
                        newFlipped = true;
                    }
                    else
                    {
                        Zeroes += 2;
                        newFlipped = false;
                    }
                }
            }
            else
            { //xy swap

                if (invertX == false)
                {
                    if (invertY == false)
                    {
                        //cool no rotation
                        Zeroes += 3;
                        newFlipped = true;
                    }
                    else
                    {
                        Zeroes += 3;
                        newFlipped = false;
                    }
                }
                else
                {
                    //invert X so 
                    if (invertY == false)
                    {
                        Zeroes += 1;
                        newFlipped = false;
                    }
                    else
                    {
                        Zeroes += 1;
                        newFlipped = true;
                    }
                }
            }

            if (newFlipped == false)
            {
                switch (Zeroes % 4)
                {
                    case 0:
                        this.rotateFunc = rotate0;
                        break;
                    case 1:
                        this.rotateFunc = rotate90;
                        break;
                    case 2:
                        this.rotateFunc = rotate180;
                        break;
                    case 3:
                        this.rotateFunc = rotate270;
                        break;
                }
            }
            else
            {
                switch (Zeroes % 4)
                {
                    case 0:
                        this.rotateFunc = rotate0Flipped;
                        break;
                    case 1:
                        this.rotateFunc = rotate90Flipped;
                        break;
                    case 2:
                        this.rotateFunc = rotate180Flipped;
                        break;
                    case 3:
                        this.rotateFunc = rotate270Flipped;
                        break;
                }
            }
            //now we know we have a polarity for the rotation function
            //we now have to figure out the bit shape
            if ((Zeroes & 1) == 0)
            {
                //no actual rotation
                numDisplayColumns = (ushort)(connectedWireXLast - connectedWireXFirst + 1);
                numDisplayRows = (ushort)(connectedWireYLast - connectedWireYFirst + 1);
            }
            else
            {
                //rotation
                numDisplayColumns = (ushort)(connectedWireYLast - connectedWireYFirst + 1);
                // Odd quarter turns swap the spans: 64 X wires by 32 Y wires become 32 display
                // columns by 64 rows, matching the index ranges rotate90 and rotate270 expect.
                numDisplayRows = (ushort)(connectedWireXLast - connectedWireXFirst + 1);
            }
            //and adjust the size of the image

            releaseBirdsEye();
            // The old bird's-eye bitmap has the old shape, so it is released for OnPaint to
            // rebuild before the zoom counts and back buffer are redone.
            this.InitialiseSensorCellArray();

            this.reMap();
        }

        #region properties
        /// <summary>
        /// Static display options shared by every instance: index labels and grid lines, and value
        /// text in the zoom view.
        /// </summary>
        public static bool ShowIndexing
        {
            get { return showIndexing; }
            set { showIndexing = value; }
        }

        private static bool showIndexing = true;

        public static bool ShowDataValues
        {
            get { return showDataValues; }
            set { showDataValues = value; }
        }

        private static bool showDataValues = true;

        /// <summary>
        /// Value that maps to full red; larger values are clamped to it.
        /// </summary>
        public static ushort HeatMapColor_MaxValue
        {
            get { return heatMapColor_MaxValue; }
            set { heatMapColor_MaxValue = value; }
        }
        private static ushort heatMapColor_MaxValue = 255;

        /// <summary>
        /// Values outside MinValueToShow..MaxValueToShow, and zero, are painted black by both heat
        /// map functions.
        /// </summary>
        public static ushort MinValueToShow
        {
            get { return minValueToShow; }
            set { minValueToShow = value; }
        }
        private static ushort minValueToShow = 0;

        public static ushort MaxValueToShow
        {
            get { return maxValueToShow; }
            set { maxValueToShow = value; }
        }
        private static ushort maxValueToShow = 65535;


        #endregion
        #region initialization

        private void InitialiseSensorCellArray()
        {
            ZoomCellsVertical = Height / CellPixDimReqd;
            ZoomCellsHorizontal = Width / CellPixDimReqd;
        }

        private void CellDisplay2_SizeCheck(object sender, EventArgs e)
        {
            this.reMap();
        }

        /// <summary>
        /// Replaces the back buffer and its bitmap at the current size; a zero width or height
        /// falls back to 1280 x 1024 so the bitmap is never empty. The old objects are disposed
        /// first so repeated resizes do not keep them alive.
        /// </summary>
        private void reMap()
        {
            //here we re instance the MainRawDatabitmap 
            //we also remap the graphics backbuffer

            if (gBackBuffer != null) gBackBuffer.Dispose();
            if (mainRawDataBitmap != null) mainRawDataBitmap.Dispose();

            if (this.Width != 0 && this.Height != 0)
            {
                mainRawDataBitmap = new Bitmap(Width, Height);
            }
            else
            {
                mainRawDataBitmap = new Bitmap(1280, 1024);
            }

            gBackBuffer = Graphics.FromImage(mainRawDataBitmap);

            ZoomCellsVertical = Height / CellPixDimReqd;
            ZoomCellsHorizontal = Width / CellPixDimReqd;

            // Keeps the overlay in its chosen corner after a size change; does nothing until the
            // bird's-eye bitmap exists.
            locateBirdEye();
        }

        /// <summary>
        /// Cycles the scale through base, base + 3, base + 6 and back, e.g. 8, 11, 14, 8, and drops
        /// the bitmap so OnPaint rebuilds it at the new size.
        /// </summary>
        internal void toggleZoom()
        {
            switch (zoomLevel)
            {
                case 0:
                    BirdsEyeScale += 3;
                    zoomLevel = 1;
                    break;
                case 1:
                    BirdsEyeScale += 3;
                    zoomLevel = 2;
                    break;
                case 2:
                    BirdsEyeScale -= 6;
                    zoomLevel = 0;
                    break;
                default:
                    break;
            }
            releaseBirdsEye();
        }

        /// <summary>
        /// The null fields are what make OnPaint rebuild the bitmap.
        /// </summary>
        private void releaseBirdsEye()
        {
            if (birdsEyeView_BmpBuffer != null) birdsEyeView_BmpBuffer.Dispose();
            if (birdsEyeView_Bmp != null) birdsEyeView_Bmp.Dispose();
            birdsEyeView_BmpBuffer = null;
            birdsEyeView_Bmp = null;
        }

        #endregion
        #region functionality

        /// <summary>
        /// Keeps a reference to the caller's array rather than copying it, so values written later
        /// show on the next paint; it needs at least connectedWireYLast rows and connectedWireXLast
        /// columns.
        /// </summary>
        public void SetDataBuffer(ref ushort[,] newDataBuffer)
        {
            myDataBuffer = newDataBuffer;
        }

        /// <summary>
        /// Linear ramp from green to red. Example with a maximum of 255: value 51 gives T = 0.2, so
        /// red 51 and green 204; values at or above the maximum give pure red.
        /// </summary>
        public static Color HeatMapColor(ushort value)
        {
            if (fadeInHeatMap == true)
                return HeatMapColor500(value);

            if (value > 0 && value >= minValueToShow && value <= maxValueToShow)
            {
                int r, g;
                decimal T;

                T = value;
                T = Math.Min(1, T / (decimal)heatMapColor_MaxValue);

                r = Convert.ToByte(255 * T);
                g = Convert.ToByte(255 * (1 - T));
                return Color.FromArgb(255, r, g, 0);
            }
            else
                return Color.Black;
        }

        /// <summary>
        /// Red rises with T while green climbs steeply to about 252 at T = 0.3, then falls to 0 at
        /// T = 1. Example: T = 0.1 gives red 26 and green 84, and T = 0.5 gives red 128 and green
        /// 180.
        /// </summary>
        static Color HeatMapColor500(ushort value)
        {
            Color retVal;

            if (value > 0 && value >= minValueToShow && value <= maxValueToShow)
            {
                int r, g, b;
                double T;

                T = value; //convert to double

                //Maximum color range = 
                T = T / heatMapColor_MaxValue;

                if (T < 0) T = 0;
                if (T > 1) T = 1;

                // In the production-test customization T is lifted into 0.05..1, so the smallest
                // shown value still gets some colour.
                if (Customizations.thisCustomization == Customizations.CustomizationOptions.CONTROLLER_PRODUCTION_TEST)
                {
                    T = 0.05 + (0.95 * T);
                }

                r = Convert.ToByte(255 * T);

                if (T < 0.3)
                {
                    g = Convert.ToByte(3.3000000000000003 * T * 255);
                }
                else
                {
                    g = Convert.ToByte(1.4142857142857144 * (1 - T) * 255);
                }

                b = 0;

                // Moves the green channel into blue, giving red-to-blue shades.
                if (blueHeatMap)
                {
                    int temp = b;
                    b = g;
                    g = temp;
                }

                retVal = Color.FromArgb(255, r, g, b);
            }
            else
                retVal = Color.Black;

            return retVal;
        }

        /// <summary>
        /// Recentres the zoom on the clicked point; no tooltip is shown here.
        /// </summary>
        public void DisplayCellToolTip(Point mouseClickLocation)
        {
            this.CentreZoom(mouseClickLocation);
        }

        /// <summary>
        /// Turns a control point inside the overlay into a pending offset that centres the clicked
        /// cell. Example: 100 columns at scale 2 give a 204-pixel bitmap, so a click 102 pixels
        /// past the 2-pixel border is fraction 0.5, cell 50, and with 18 zoom columns the offset is
        /// 50 - 9 = 41. Points outside the overlay leave the pending offset unchanged.
        /// </summary>
        public void CentreZoom(Point location)
        {
            //this just takes a relative point within the bird's eye view and centres the zoom around it

            if (birdsEyeView_Bmp != null)
            {
                float fractionInX, fractionInY;
                fractionInX = (float)(location.X - birdEyeLocation.X - 2) / (float)(birdsEyeView_Bmp.Width);
                fractionInY = (float)(location.Y - birdEyeLocation.Y - 2) / (float)(birdsEyeView_Bmp.Height);

                if (fractionInX >= 0 && fractionInY >= 0 && fractionInX < 1 && fractionInY < 1)
                {
                    newZoomXOffset = (int)((float)numDisplayColumns * fractionInX);
                    newZoomYOffset = (int)((float)numDisplayRows * fractionInY);

                    newZoomXOffset -= ZoomCellsHorizontal / 2;
                    newZoomYOffset -= ZoomCellsVertical / 2;
                }
            }

            updateZoomAreaHint();
        }

        /// <summary>
        /// Scales the pending offset and window size from cells to bird's-eye pixels: offset 41 at
        /// scale 2 puts the outline's left edge at 82.
        /// </summary>
        private void updateZoomAreaHint()
        {
            //make variables to represent the area of the bird's eye view that is zoomed in on

            birdEyeView_ZoomedArea = new Rectangle(
                    newZoomXOffset * BirdsEyeScale,
                    newZoomYOffset * BirdsEyeScale,
                    ZoomCellsHorizontal * BirdsEyeScale,
                    ZoomCellsVertical * BirdsEyeScale
            );
        }

        /// <summary>
        /// Both bounds are inclusive, so one column and one row past the window are also drawn and
        /// clipped at the control edge; with offset 41 and 18 cells, columns 41..59 pass.
        /// </summary>
        private bool zoomCellOnScreen(int x, int y)
        {
            if (x < ZoomXOffset)
                return false;

            if (x > ZoomXOffset + ZoomCellsHorizontal)
                return false;

            if (y < ZoomYOffset)
                return false;

            if (y > ZoomYOffset + ZoomCellsVertical)
                return false;

            return true;
        }

        /// <summary>
        /// Cell 45 with offset 41 lands at x = 160; zoomCellOnScreen keeps cells that would get
        /// negative coordinates from being drawn.
        /// </summary>
        private Point mapCellIndexToZoomLoc(int i, int j)
        {
            Point p = new Point();

            p.X = (i - ZoomXOffset);
            p.X *= CellPixDimReqd;

            p.Y = (j - ZoomYOffset);
            p.Y *= CellPixDimReqd;

            return p;
        }

        /// <summary>
        /// Steps through the six positions in locateBirdEye, wrapping from 5 back to 0.
        /// </summary>
        internal void moveBirdsEye()
        {
            birdEyeLocIndex++;
            birdEyeLocIndex %= 6;
            locateBirdEye();
        }

        /// <summary>
        /// Moves the pending offset h columns and v rows from the offset last painted, and refuses
        /// any move that puts the window's top-left more than half a window past either edge. The
        /// same temporary then holds the proposed vertical offset.
        /// </summary>
        internal void nudgeBirdsEye(int h, int v)
        {
            int NewZoomXOffset = ZoomXOffset + h;
            if (NewZoomXOffset > numDisplayColumns - ZoomCellsHorizontal / 2 || NewZoomXOffset < -ZoomCellsHorizontal / 2)
                return;

            NewZoomXOffset = ZoomYOffset + v;
            if (NewZoomXOffset > numDisplayRows - ZoomCellsVertical / 2 || NewZoomXOffset < -ZoomCellsVertical / 2)
                return;

            newZoomXOffset = ZoomXOffset + h;
            newZoomYOffset = ZoomYOffset + v;

            updateZoomAreaHint();
        }

        /// <summary>
        /// Uses a 10-pixel margin: index 0 is top-left, 1 top-right, 4 bottom-right and 5
        /// bottom-left; 2 and 3 set X to the control width minus a tenth of the bitmap width.
        /// </summary>
        private void locateBirdEye()
        {
            if (birdsEyeView_Bmp == null) return;

            switch (birdEyeLocIndex)
            {
                case 0:
                    birdEyeLocation.X = 10;
                    birdEyeLocation.Y = 10;
                    break;
                case 1:
                    birdEyeLocation.X = Width - birdsEyeView_Bmp.Width - 10;
                    birdEyeLocation.Y = 10;
                    break;
                case 2:
                    birdEyeLocation.X = Width - (birdsEyeView_Bmp.Width) / 10;
                    birdEyeLocation.Y = 10;
                    break;
                case 3:
                    birdEyeLocation.X = Width - (birdsEyeView_Bmp.Width) / 10;
                    birdEyeLocation.Y = Height - birdsEyeView_Bmp.Height - 10;
                    break;
                case 4:
                    birdEyeLocation.X = Width - birdsEyeView_Bmp.Width - 10;
                    birdEyeLocation.Y = Height - birdsEyeView_Bmp.Height - 10;
                    break;
                case 5:
                    birdEyeLocation.X = 10;
                    birdEyeLocation.Y = Height - birdsEyeView_Bmp.Height - 10;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Paints in a fixed order: clear the back buffer, build the overlay if needed, draw each
        /// cell into both bitmaps, add outlines and labels, then copy the back buffer and the
        /// overlay to the screen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            this.SuspendLayout();
            base.OnPaint(pe);

            // In timestamped noise mode only the base PictureBox paint runs.
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.TIMESTAMPED_NOISE_MODE)
            {
                this.ResumeLayout();
                return;
            }

            gFrontBuffer = pe.Graphics;

            //make the background black,
            //this is because the cells that are empty in
            //the raw cell data bitmap should print black.

            gBackBuffer.Clear(Color.Black);

            // Built lazily after construction, toggleZoom or a rotation at cols * scale + 4 by
            // rows * scale + 4 pixels, leaving room for the border; the zoom is then centred by
            // passing CentreZoom the bitmap's own centre.
            if (birdsEyeView_Bmp == null)
            {
                birdsEyeView_Bmp = new Bitmap(numDisplayColumns * BirdsEyeScale + 3 + 1, numDisplayRows * BirdsEyeScale + 3 + 1);
                birdsEyeView_BmpBuffer = Graphics.FromImage(birdsEyeView_Bmp);
                birdEyeView_OuterRectangle = new Rectangle(0, 0, numDisplayColumns * BirdsEyeScale + 0 + 3, numDisplayRows * BirdsEyeScale + 0 + 3);
                CentreZoom(new Point(birdEyeView_OuterRectangle.Width / 2 + birdEyeLocation.X + 2, birdEyeView_OuterRectangle.Height / 2 + birdEyeLocation.Y + 2));
            }

            int TextXOffset = 2;
            int TextYOffset = 1;

            // Without a data buffer, the back buffer stays black and the overlay keeps its last
            // contents.
            if (myDataBuffer != null)
            {
                // Pending offsets are adopted once per paint, so a click or nudge during the loop
                // cannot shift cells partway through a frame.
                lock (myDataBuffer)
                {
                    ZoomXOffset = newZoomXOffset;
                    ZoomYOffset = newZoomYOffset;
                }

                Pen pen = new Pen(Color.Black, 1);
                // Index labels sit 20 pixels below the value text inside a 40-pixel cell.
                int LocOffset = 20;
                Rectangle drawingArea = new Rectangle(0, 0, BirdsEyeScale, BirdsEyeScale);
                Rectangle zdrawingArea = new Rectangle();
                zdrawingArea.Width = CellPixDimReqd;
                zdrawingArea.Height = CellPixDimReqd;

                for (int i = 0; i < numDisplayColumns; i++)
                {
                    for (int j = 0; j < numDisplayRows; j++)
                    {
                        // The lock covers only the read, so other code that locks the same array
                        // waits for at most one cell.
                        lock (myDataBuffer)
                        {
                            #region populate buffer for displaying

                            Point p  = new Point(i, j);

                            rotateFunc(ref p);
                            
                            thisCellValue = myDataBuffer[p.Y, p.X];
                           
                            #endregion
                        }

                        cellColor = HeatMapColor(thisCellValue);

                        // A new brush per cell, disposed at the end of the inner loop, serves both
                        // the overlay and the zoom view.
                        shade = new SolidBrush(cellColor);

                        //draw a rectangle on the bird's eye graphics backbuffer

                        drawingArea.Location = new Point(i * BirdsEyeScale + 2, j * BirdsEyeScale + 2);
                        birdsEyeView_BmpBuffer.FillRectangle(shade, drawingArea);


                        Point locationOffset = drawingArea.Location;
                        locationOffset.Offset(0, 3);

                        // Short blue ticks every 8 cells mark groups on the overlay.
                        if (i % 8 == 0)
                        {
                            birdsEyeView_BmpBuffer.DrawLine(Pens.Blue, drawingArea.Location, locationOffset);
                        }

                        locationOffset = drawingArea.Location;
                        locationOffset.Offset(3, 0);

                        if (j % 8 == 0)
                        {
                            birdsEyeView_BmpBuffer.DrawLine(Pens.Blue, drawingArea.Location, locationOffset);
                        }

                        //draw a rectangle on the regular graphics backbuffer if the cell about to be drawn in on screen

                        if (zoomCellOnScreen(i, j))
                        {
                            zdrawingArea.Location = mapCellIndexToZoomLoc(i, j);
                            gBackBuffer.FillRectangle(shade, zdrawingArea);
                            if (ShowDataValues)
                            {
                                // Values show with four digits, e.g. 37 as 0037; labels use
                                // 1-based cell numbers.
                                string s = thisCellValue.ToString("0000");

                                // Non-zero cells get a black label only where both indexes are
                                // multiples of 8; zero cells get a gray label anywhere along those
                                // rows or columns.
                                if (thisCellValue != 0)
                                {
                                    gBackBuffer.DrawString(s, ValueFont, Brushes.Black, zdrawingArea.X + TextXOffset, zdrawingArea.Y + TextYOffset);

                                    if (showIndexing && i % 8 == 0 && j % 8 == 0)
                                    {
                                        s = string.Format("{0:000},{1:000}", i + 1, j + 1);
                                        gBackBuffer.DrawString(s, LocFont, Brushes.Black, zdrawingArea.X + TextXOffset, zdrawingArea.Y + TextYOffset + LocOffset);
                                    }
                                }
                                else
                                {
                                    if (showIndexing)
                                    {
                                        if (i % 8 == 0 || j % 8 == 0)
                                        {
                                            s = string.Format("{0:000},{1:000}", i + 1, j + 1);
                                            gBackBuffer.DrawString(s, LocFont, Brushes.Gray, zdrawingArea.X + TextXOffset, zdrawingArea.Y + TextYOffset + LocOffset);
                                        }
                                    }
                                }
                            }

                            // Black lines on the left and top edges of every eighth column and row
                            // form the zoom grid.
                            if (showIndexing)
                            {
                                Point p0 = zdrawingArea.Location;
                                if (i % 8 == 0)
                                {
                                    gBackBuffer.DrawLine(pen, p0.X, p0.Y, p0.X, p0.Y + CellPixDimReqd);
                                }

                                if (j % 8 == 0)
                                {
                                    gBackBuffer.DrawLine(pen, p0.X, p0.Y, p0.X + CellPixDimReqd, p0.Y);
                                }
                            }
                        }
                        shade.Dispose();
                    }
                }

                birdsEyeView_BmpBuffer.DrawString(controlText, LocFont, Brushes.Blue, 3, 3);

                #region LOCATION DEBUG CODE

                // The white dotted outline marks the zoom window; a white frame and a black frame
                // then surround the whole grid.
                Pen GridPen = new Pen(Color.White);
                GridPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                birdsEyeView_BmpBuffer.DrawRectangle(GridPen, birdEyeView_ZoomedArea);

                birdEyeView_OuterRectangle = new Rectangle(0, 0, numDisplayColumns * BirdsEyeScale + 0 + 3, numDisplayRows * BirdsEyeScale + 0 + 3);
                GridPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                birdsEyeView_BmpBuffer.DrawRectangle(GridPen, birdEyeView_OuterRectangle);

                birdEyeView_OuterRectangle = new Rectangle(1, 1, numDisplayColumns * BirdsEyeScale + 0 + 1, numDisplayRows * BirdsEyeScale + 0 + 1);
                birdsEyeView_BmpBuffer.DrawRectangle(Pens.Black, birdEyeView_OuterRectangle);
                
                #endregion
            }

            // Back buffer first, then the overlay on top at its chosen corner.
            gFrontBuffer.DrawImageUnscaled(mainRawDataBitmap, 0, 0);
            gFrontBuffer.DrawImageUnscaled(birdsEyeView_Bmp, birdEyeLocation);
            this.ResumeLayout();
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CellDisplay2
            // 
            this.Name = "CellDisplay2";
            this.Size = new System.Drawing.Size(727, 368);
            this.ResumeLayout(false);

        }
        #endregion
        #region Component Designer Vars
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion
    }
}
