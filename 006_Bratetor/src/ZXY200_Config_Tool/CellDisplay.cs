/*
 * Draws an 80 by 48 grid of cells, each filled with a grey level from a shared two-dimensional
 * ushort buffer and optionally labelled with its value in decimal or hex. OnResize works out the
 * cell size, rebuilds the rectangle of every cell and creates a back-buffer bitmap. OnPaint draws
 * all cells into that bitmap and then copies it to the screen in one step. The buffer is handed in
 * by SetDataBuffer and kept by reference, so values written to it elsewhere appear on the next
 * paint. Each cell is read while holding a Monitor lock on that array.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

namespace ZXY200_Config_Tool
{
    public class CellDisplay : PictureBox
    {
        #region CellDisplay Member Fields
        
        private bool showDataValues = true;
        /// <summary>
        /// Column and row counts of the grid; the data buffer is indexed [y, x], so it must be at
        /// least YWires by XWires.
        /// </summary>
        private int XWires = 80;
        private int YWires = 48;
        /// <summary>
        /// When true, cells get fractional sizes so the grid spans the whole control; when false,
        /// cell sizes are cut to whole pixels.
        /// </summary>
        private bool forceFit = true;

        // Utility graphics:
        Graphics gFrontBuffer;
        Graphics gBackBuffer;

        // The cell dimensions 
        double CellWidth;
        double CellHeight;
        /// <summary>
        /// Gap in pixels added after each cell, both across and down.
        /// </summary>
        int cellPadding = 0;
        /// <summary>
        /// Cell rectangles indexed [x, y], rebuilt on every resize and read by OnPaint.
        /// </summary>
        RectangleF[,] cell;
        bool displayHexidecimalValues;

        // The cell data buffer
        ushort[,] myDataBuffer;

        // The back buffer
        Bitmap bmp;

        private System.ComponentModel.IContainer components;

        #endregion
        #region Cell Display Accessors/Mutators...

        public bool ShowDataValues
        {
            get { return showDataValues; }
            set { showDataValues = value; }
        }

        /// <summary>
        /// Label font, replaced in OnResize according to the control width.
        /// </summary>
        Font stringFont = new Font("Arial Narrow", 7.0f);
        
        public bool ForceFit
        {
            get { return forceFit; }
            set { forceFit = value; }
        }

        public int CellPadding
        {
            get { return cellPadding; }
            set { cellPadding = value; }
        }

        #endregion
        #region CellDisplay Implementation...

        public CellDisplay()
        {
            // This must be allocated before InitializeComponent, because setting the size there
            // raises OnResize, which fills this array and creates the back buffer used by the
            // first paint.
            cell = new RectangleF[XWires, YWires];
            InitializeComponent();

            // The whole surface is drawn in OnPaint, so the background is never erased separately
            // before painting.
            this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public bool DisplayHexidecimalValues
        {
            get { return displayHexidecimalValues; }
            set { displayHexidecimalValues = value; }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Example with ForceFit and no padding on a 727 by 368 control: 727 / 80 gives cells
            // 9.0875 wide and 368 / 48 gives 7.67 high; with padding 1 the width becomes (727 -
            // 80) / 80 = 8.0875.
            double CellWidthPossible = this.Width;
            double CellHeightPossible = this.Height;

            if (ForceFit)
            {
                CellWidthPossible -= XWires * CellPadding;
                CellHeightPossible -= YWires * CellPadding;

                CellWidth = (CellWidthPossible / XWires);
                CellHeight = (CellHeightPossible / YWires);
            }
            else
            {
                // Remove 'abberant' pixels until the width and height divide exactly
                CellWidthPossible -= this.Width % (XWires + CellPadding);
                CellHeightPossible -= this.Height % (YWires + CellPadding);
                CellWidthPossible -= XWires * CellPadding;
                CellHeightPossible -= YWires * CellPadding;

                CellWidth = (int)(CellWidthPossible / XWires);
                CellHeight = (int)(CellHeightPossible / YWires);
            }

            // Create a new back buffer
            if (gBackBuffer != null) gBackBuffer.Dispose();
            if (bmp != null) bmp.Dispose();
            if (this.Width != 0 && this.Height != 0)
            {
                bmp = new Bitmap(this.Width, this.Height);
            }
            else
            {
                bmp = new Bitmap(1280, 1024);
            }
            gBackBuffer = Graphics.FromImage(bmp);

            // Label size follows the width: over 1460 pixels gives 8.5 pt, over 1360 gives 8 pt,
            // and anything else gives 7 pt.
            if(this.Width > 1460)
            {
                stringFont = new Font("Arial Narrow", 8.5f);
            }
            else if(this.Width > 1360)
            {
                stringFont = new Font("Arial Narrow", 8f);
            }
            else
            {
                stringFont = new Font("Arial Narrow", 7f);
            }
       

            // Make me a rectangle pattern
            for (int thisX = 0; thisX < XWires; thisX++)
            {
                for (int thisY = 0; thisY < YWires; thisY++)
                {
                    cell[thisX, thisY] = new System.Drawing.RectangleF();
                    // Sizes are cut to whole pixels while positions keep their fraction; for
                    // example, with cells 9.0875 wide, cell 3 starts at X 27.2625 and is 9 wide.
                    cell[thisX, thisY].Width = (int)CellWidth;
                    cell[thisX, thisY].Height = (int)CellHeight;

                    cell[thisX, thisY].X = (float)((thisX * CellWidth) + (thisX * CellPadding));
                    cell[thisX, thisY].Y = (float)((thisY * CellHeight) + (thisY * CellPadding));
                }
            }
        }

        /// <summary>
        /// Sets the dataBuffer (stored by reference - dataBuffer will automatically update)
        /// </summary>
        /// <param name="db"></param>
        public void SetDataBuffer(ref ushort[,] db)
        {
            // Only the array reference is kept, so later writes into that array are seen; if the
            // caller makes a new array, it must call this again.
            myDataBuffer = db;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            SuspendLayout();
            base.OnPaint(pe);
            gFrontBuffer = pe.Graphics;

            // The back buffer is cleared to black before every redraw, so cells from an earlier
            // size do not remain.
            gBackBuffer.Clear(Color.Black);

            SolidBrush b;

            // If theres no data buffer, draw the default crap
            if (myDataBuffer == null)
            {
                // Draw my crap pattern
                for (int thisX = 0; thisX < XWires; thisX++)
                {
                    for (int thisY = 0; thisY < YWires; thisY++)
                    {
                        // With no buffer, a gradient is drawn whose grey level is x * y * 255 /
                        // 3840; for example, cell (79, 47) gives 3713 * 0.0664, which is 246.
                        // Every label shows the fixed top value.
                        b = new SolidBrush(Color.FromArgb((int)(thisX * thisY * (255f / (XWires * YWires))), (int)(thisX * thisY * (255f / (XWires * YWires))), (int)(thisX * thisY * (255f / (XWires * YWires)))));
                        gBackBuffer.FillRectangle(b, cell[thisX, thisY]);
                        b.Dispose();
                        if (ShowDataValues)
                        {
                            if (!DisplayHexidecimalValues)
                            {
                                gBackBuffer.DrawString("255", stringFont, Brushes.Red, cell[thisX, thisY].X - 1, cell[thisX, thisY].Y + 1);
                            }
                            else
                            {
                                gBackBuffer.DrawString("FF", stringFont, Brushes.Red, cell[thisX, thisY].X - 1, cell[thisX, thisY].Y + 1);
                            }
                        }
                    }
                }
                
            }
            else
            {   // If there is a data buffer draw that! 
                // Holds the exact object that was locked, so Monitor.Exit releases that same array
                // even if myDataBuffer has been replaced meanwhile.
                ushort[,] myTempDataBuffer = null;
                bool lockWasTaken = false;

                for (int thisX = 0; thisX < XWires; thisX++)
                {
                    for (int thisY = 0; thisY < YWires; thisY++)
                    {
                        lockWasTaken = false;

                        try
                        {
                            // The lock is taken and released once per cell, so a writer that locks
                            // the same array can update it between two cells of one paint.
                            Monitor.Enter(myTempDataBuffer = myDataBuffer, ref lockWasTaken);

                            // Color.FromArgb only accepts 0 to 255, so every buffer value must lie
                            // in that range or an ArgumentException is thrown.
                            b = new SolidBrush(Color.FromArgb(myDataBuffer[thisY, thisX], myDataBuffer[thisY, thisX], myDataBuffer[thisY, thisX]));
                            gBackBuffer.FillRectangle(b, cell[thisX, thisY]);
                            b.Dispose();
                            // Write the data 
                            if (ShowDataValues)
                            {
                                // Zero cells get no label, which leaves empty areas unlabelled.
                                if (myDataBuffer[thisY, thisX] != 0)
                                {
                                    if (!DisplayHexidecimalValues)
                                    {
                                        // "000" pads to three digits, so 7 shows as "007"; the hex
                                        // form "X2" shows 7 as "07" and 255 as "FF".
                                        gBackBuffer.DrawString(myDataBuffer[thisY, thisX].ToString("000"), stringFont, Brushes.Red, cell[thisX, thisY].X - 1, cell[thisX, thisY].Y + 1);
                                    }
                                    else
                                    {
                                            gBackBuffer.DrawString(myDataBuffer[thisY, thisX].ToString("X2"), stringFont, Brushes.Red, cell[thisX, thisY].X - 1, cell[thisX, thisY].Y + 1);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (lockWasTaken) Monitor.Exit(myTempDataBuffer);
                        }
                    }
                }
            }

            // Bitblit!
            gFrontBuffer.DrawImageUnscaled(bmp, 0, 0);
            // Pairs with the SuspendLayout at the start of OnPaint.
            ResumeLayout();
        }

        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Frees the designer container's components before the base PictureBox is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (gBackBuffer != null) gBackBuffer.Dispose();
                if (bmp != null) bmp.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CellDisplay
            // 
            this.Name = "CellDisplay";
            this.Size = new System.Drawing.Size(727, 368);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
