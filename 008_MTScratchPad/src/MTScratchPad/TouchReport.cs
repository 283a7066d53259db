/*
 * Holds the latest state of one touch point and draws it as a coloured dot. Update compares the
 * new touch state with the old one and counts touch-downs and lift-offs in static counters shared
 * by all reports. It then copies the values into the shared lastTouch and passes the report to the
 * serial presenter when one exists. Each new report takes the next brush from a five-colour cycle
 * shared across instances.
 */
using System;
using System.Windows.Forms;

namespace MTScratchPad
{
    public class TouchReport
    {
        #region Class Variables
        /// <summary>
        /// These are counted only on state changes in Update, never in the constructor. A report
        /// created already touched adds no touch-down until it lifts and touches again.
        /// </summary>
        public static uint ui32NumTouchDowns = 0;
        public static uint ui32NumLiftOffs = 0;
        #endregion

        #region Touch Data Members
        byte touchID;
        public bool isTouched;
        public bool prevIsTouched;
        public int x;
        public int y;
        public int Pressure;

        public DateTime startOfTouchTimer;
        public DateTime startOfLiftOffTimer;
        System.Drawing.Brush brush = System.Drawing.Brushes.Black;
        #endregion

        #region Touch Drawing Members
        System.Drawing.Pen pen = new System.Drawing.Pen( System.Drawing.Brushes.Blue, 100 );
        System.Drawing.Brush[] colors = new System.Drawing.Brush[] {    System.Drawing.Brushes.Black, 
                                                                        System.Drawing.Brushes.Red, 
                                                                        System.Drawing.Brushes.Blue, 
                                                                        System.Drawing.Brushes.Green, 
                                                                        System.Drawing.Brushes.Goldenrod  };
        /// <summary>
        /// Shared by all reports. lastTouch is built during static initialisation after this is set
        /// to zero, so it takes Black and later reports start at Red.
        /// </summary>
        static int colorIndex = 0;
        #endregion

        #region Class Methods
        public TouchReport( byte new_touchID, bool new_isTouched, int new_x, int new_y, int new_Pressure )
        {
            this.touchID = new_touchID;

            this.isTouched  = new_isTouched;
            this.x          = new_x;
            this.y          = new_y;
            this.Pressure   = new_Pressure;
            this.brush      = getNextBrushColour();
            startOfTouchTimer       = DateTime.Now;
            startOfLiftOffTimer     = DateTime.Now;
        }

        public void Update( bool new_isTouched, int new_x, int new_y, int new_Pressure )
        {
            this.prevIsTouched = this.isTouched;
            
            this.isTouched  = new_isTouched;
            this.x          = new_x;
            this.y          = new_y;
            this.Pressure   = new_Pressure;

            // Compare current touch value to previous touch value, count touch downs and lift offs and store the lift off time.
            if ( !this.prevIsTouched && this.isTouched )
                ui32NumTouchDowns++;
            else if ( this.prevIsTouched && !this.isTouched )
            {
                startOfLiftOffTimer = DateTime.Now;
                ui32NumLiftOffs++;
            }

            // lastTouch mirrors whichever report was updated most recently, whatever its touch ID,
            // so its prevIsTouched reflects the previous update of any touch.
            lastTouch.prevIsTouched = lastTouch.isTouched;
            lastTouch.isTouched = this.isTouched;
            lastTouch.x = this.x;
            lastTouch.y = this.y;
           
            // SerialTouchTest is assigned only when the serial window is opened, so USB runs skip
            // this call.
            if ( Program.SerialTouchTest != null )
                Program.SerialTouchTest.OnTouchUpdated( this.touchID, this);
        }

        /// <summary>
        /// The 30-pixel dot is drawn with its top-left corner at (x, y), so it sits below and to
        /// the right of the reported point. Lifted touches draw nothing.
        /// </summary>
        public void Draw(ref System.Drawing.Graphics g)
        {
            if ( this.isTouched == true )
            {
                // Draw a touch blob.
                g.FillEllipse( this.brush, this.x, this.y, 30, 30 );
            }
        }
        #endregion

        #region Class Helper Methods
        System.Drawing.Brush getNextBrushColour()
        {
            // get next colour in line
            System.Drawing.Brush newBrush = colors[colorIndex];
            // Wraps after the fifth colour, so the sixth brush handed out is Black again.
            colorIndex++;

            // Check for end of array
            if ( colorIndex >= colors.Length )
                colorIndex = 0;

            // Give 'next' colour brush back.
            return newBrush;
        }
        #endregion

        public static TouchReport lastTouch = new TouchReport( 0, false, 0, 0, 0 );
    }
}
