/*
 * Event handlers and drawing helpers of the main form for the touch active area, pressure sensing
 * and the multi-sensor video wall layout. Four NumericUpDown controls hold the active area's
 * top-left and bottom-right corners in device units of 0 to 4095. The preset list box writes those
 * controls through changeActiveArea, and each change raises a ValueChanged handler that checks the
 * corner order and sends the value to touchController while polling is paused. The active-area
 * helpers draw straight onto panels through CreateGraphics, scaling device units to panel pixels.
 * For video walls, the combo box sets the shared vw_numRows and vw_numColumns fields and
 * invalidates both layout panels, whose Paint handlers draw the tile grid; Apply sends the row
 * count to the device.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Management;
using Bratetor.SolriTro;


namespace WelleRel
{
    public partial class WelleRel_Form : Form
    {
        /// <summary>
        /// Fills the current active area in green on the inner bezel panel and returns the
        /// rectangle in panel pixels, so that activeArea_DrawPoint can place its labels against the
        /// same rectangle.
        /// </summary>
        private System.Drawing.Rectangle activeArea_DrawRectangle()
        {
            Rectangle rect = new Rectangle();

            Graphics g = panel_ActiveArea_Bezel_Inner.CreateGraphics();

            Point p1 = new Point((int)numericUpDown_ActiveArea_TL_X.Value, (int)numericUpDown_ActiveArea_TL_Y.Value);
            Point p2 = new Point((int)numericUpDown_ActiveArea_BR_X.Value, (int)numericUpDown_ActiveArea_BR_Y.Value);
            int panelWidth = panel_ActiveArea_Bezel_Inner.Width;
            int panelHeight = panel_ActiveArea_Bezel_Inner.Height;

            // Scales device units (0..0x0fff) to pixels, multiplying before dividing so integer
            // division does not lose the fraction early. For example, X = 2048 on a 300-pixel-wide
            // panel gives 2048 * 300 / 4095 = 150.
            p1.X = p1.X * panelWidth / 0x0fff;
            p1.Y = p1.Y * panelHeight / 0x0fff;
            p2.X = p2.X * panelWidth / 0x0fff;
            p2.Y = p2.Y * panelHeight / 0x0fff;

            rect = new Rectangle(p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y);

            g.FillRectangle(Brushes.Green, rect);
            g.Dispose();

            return rect;
        }

        /// <summary>
        /// Draws the label s in blue against rect. "P1" sits at the rectangle's top-left corner,
        /// "P2" is right- and bottom-aligned to its bottom-right corner using the measured text
        /// size, and any other string falls back to the top-left corner.
        /// </summary>
        private void activeArea_DrawPoint(String s, Rectangle rect) {
            PointF p1 = new PointF(rect.X, rect.Y);
            Font f = new Font("Arial Bold", 14);
            Graphics g = panel_ActiveArea_Bezel_Inner.CreateGraphics();

            if (s == "P1") {

            } else if (s == "P2") {
                p1.X = (rect.Right) - g.MeasureString(s, f).Width;
                p1.Y = (rect.Bottom) - g.MeasureString(s, f).Height;
            }

            g.DrawString(s, f, Brushes.Blue, p1);
            f.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// Draws red X and Y labels with arrows on the outer bezel panel. The largest width or
        /// height of the two glyphs, max, is the offset that keeps each label clear of the other.
        /// </summary>
        private void activeArea_DrawAxes() {
            Graphics g = panel_ActiveArea_Bezel_Outer.CreateGraphics();

            Font font = new Font("Arial", 10);
            int widX = (int)g.MeasureString("X", font).Width;
            int widY = (int)g.MeasureString("Y", font).Width;
            int heightX = (int)g.MeasureString("X", font).Height;
            int heightY = (int)g.MeasureString("Y", font).Height;

            int max = widX;
            if (widY > max) max = widY;
            if (heightX > max) max = heightX;
            if (heightY > max) max = heightY;

            g.DrawString("X", font, Brushes.Red, max, 0);
            g.DrawString("Y", font, Brushes.Red, 0, max);

            Pen p = new Pen(Brushes.Red);
            p.Width = 2;
            System.Drawing.Drawing2D.AdjustableArrowCap capDown = new System.Drawing.Drawing2D.AdjustableArrowCap(4, 4);
            p.CustomEndCap = capDown;

            // Each arrow starts just past its label (max + widX + 3) and its length is the value
            // of ZXY110_PALM_REJECT_LIMIT_HIGH. The horizontal arrow runs at half the X glyph
            // height, and the vertical arrow at half the Y glyph width.
            int left = max + widX + 3;
            int right = left + ZXY110_PALM_REJECT_LIMIT_HIGH;
            Point a = new Point(left, heightX / 2);
            Point b = new Point(right, heightX / 2);
            g.DrawLine(p, a, b);

            left = max + widX + 3;
            right = left + ZXY110_PALM_REJECT_LIMIT_HIGH;
            a = new Point(widY / 2, left);
            b = new Point(widY / 2, right);
            g.DrawLine(p, a, b);

            p.Dispose();
            capDown.Dispose();
            font.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// Refresh repaints the inner panel at once, which wipes anything drawn earlier through
        /// CreateGraphics until the helpers draw it again.
        /// </summary>
        private void activeArea_DrawDisplay() {
            panel_ActiveArea_Bezel_Inner.Refresh();
        }

        private void listBox_ActiveArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection nothing is written; focus moves to the first corner field instead.
            if (listBox_ActiveArea.SelectedItem == null)
            {
                numericUpDown_ActiveArea_TL_X.Focus();
                return;
            }

            // Presets start from the full area (0,0)-(4095,4095), and index 0 or any unlisted
            // index keeps it. Indexes 1 and 2 halve the bottom-right X or Y, and indexes 3 and 4
            // halve the top-left X or Y; integer division gives 2047.
            const ushort scale = 4095;

            //points
            System.Drawing.Point p1 = new System.Drawing.Point(0, 0);
            System.Drawing.Point p2 = new System.Drawing.Point(scale, scale);
            switch (listBox_ActiveArea.SelectedIndex)
            {
                case 1:
                    p2.X = (scale / 2);
                    break;
                case 2:
                    p2.Y = scale / 2;
                    break;
                case 3:
                    p1.X = scale / 2;
                    break;
                case 4:
                    p1.Y = scale / 2;
                    break;
                default:
                    break;
            }
            // Top-left corners are written before bottom-right ones, and each write runs the
            // ValueChanged validation. Going from preset 1 to 3, TL_X becomes 2047 while BR_X is
            // still 2047, so the width is 0 and passes; BR_X then becomes 4095.
            changeActiveArea(numericUpDown_ActiveArea_TL_X, (ushort)p1.X);
            changeActiveArea(numericUpDown_ActiveArea_TL_Y, (ushort)p1.Y);
            changeActiveArea(numericUpDown_ActiveArea_BR_X, (ushort)p2.X);
            changeActiveArea(numericUpDown_ActiveArea_BR_Y, (ushort)p2.Y);
        }

        /// <summary>
        /// Skips disabled controls and unchanged values, so no ValueChanged event and no device
        /// write happen for them.
        /// </summary>
        private void changeActiveArea(System.Windows.Forms.NumericUpDown control, decimal newValue )
        {            
            if (control.Enabled == true && newValue != control.Value)
                control.Value = newValue;
        }

        //check that new values follow the following rules...
        //P1:X < P2:X
        //P1:Y < P2:Y
        bool activeAreas_NewValueIsOk()
        {
            // A width or height of exactly zero is accepted; only a negative one is rejected. On
            // rejection the user is told and GetFields is called before false is returned.
            bool bResult = true;

            int width = (int)(numericUpDown_ActiveArea_BR_X.Value - numericUpDown_ActiveArea_TL_X.Value);
            int height = (int)(numericUpDown_ActiveArea_BR_Y.Value - numericUpDown_ActiveArea_TL_Y.Value);

            if ((width < 0) || (height < 0))
            {
                bResult = false;
                MessageBox.Show("New value is not valid - check that P1.X < P2.X and P1.Y < P2.Y", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GetFields();
            }

            return bResult;
        }

        /// <summary>
        /// Shared handler for the four corner controls. It writes nothing when the control is
        /// disabled or the corners are out of order.
        /// </summary>
        private void numericUpDown_ActiveArea_ValueChanged(NumericUpDown control)
        {
            if (control.Enabled == false || activeAreas_NewValueIsOk() == false)
                return;

            // 0xff marks "no parameter". It stays when the control is not one of the four corners,
            // or when GetConfigParamMapping itself returns 0xff; in either case nothing is sent.
            byte id = 0xff;
            if (control == numericUpDown_ActiveArea_TL_X)
                id = touchController.GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_TL_X);
            else if (control == numericUpDown_ActiveArea_TL_Y)
                id = touchController.GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y);
            else if (control == numericUpDown_ActiveArea_BR_X)
                id = touchController.GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_BR_X);
            else if (control == numericUpDown_ActiveArea_BR_Y)
                id = touchController.GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y);

            if (id != 0xff)
            {
                // pausePolling is raised only for the duration of the single parameter write.
                pausePolling = true;
                touchController.SetConfigParam(id, (ushort)control.Value);
                pausePolling = false;
            }
        }

        private void numericUpDown_ActiveArea_TL_X_ValueChanged(object sender, EventArgs e)
        {
            numericUpDown_ActiveArea_ValueChanged((NumericUpDown)sender);
        }

        private void numericUpDown_ActiveArea_TL_Y_ValueChanged(object sender, EventArgs e)
        {
            numericUpDown_ActiveArea_ValueChanged((NumericUpDown)sender);
        }

        private void numericUpDown_ActiveArea_BR_X_ValueChanged(object sender, EventArgs e)
        {
            numericUpDown_ActiveArea_ValueChanged((NumericUpDown)sender);
        }

        private void numericUpDown_ActiveArea_BR_Y_ValueChanged(object sender, EventArgs e)
        {
            numericUpDown_ActiveArea_ValueChanged((NumericUpDown)sender);
        }

        private void button_itguide_Click(object sender, EventArgs e)
        {
            // Logs the action and opens ITGuideFile with its default handler only if the file
            // exists; otherwise the click does nothing.
            if (File.Exists(ITGuideFile) == true)
            {
                ElroNia.tsLog(1, "Install Wizard-->Integration Guide");
                Process.Start(ITGuideFile);
            }
        }

        private void checkBox_PressureSensing_APP_CheckedChanged(object sender, EventArgs e)
        {
            // Writes 1 or 0 to configuration parameter 30 to match the check box state.
            if (checkBox_PressureSensing_APP.Checked)
                touchController.SetConfigParam(30, 1);
            else
                touchController.SetConfigParam(30, 0);
        }

        private void button_PressureSensing_APP_Click(object sender, EventArgs e)
        {
            // Toggling the check box raises its CheckedChanged handler, which performs the device
            // write; the button writes nothing itself.
            checkBox_PressureSensing_APP.Checked = !checkBox_PressureSensing_APP.Checked;
        }

        private void checkBox_PressureSensing_OS_CheckedChanged(object sender, EventArgs e)
        {
            // Writes 1 or 0 to configuration parameter 33 to match the check box state.
            if (checkBox_PressureSensing_OS.Checked)
                touchController.SetConfigParam(33, 1);
            else
                touchController.SetConfigParam(33, 0);
        }

        private void button_PressureSensing_OS_Click(object sender, EventArgs e)
        {
            checkBox_PressureSensing_OS.Checked = !checkBox_PressureSensing_OS.Checked;
        }

        //codes to answer changes happened in comboBox selection 
        private void comboBox_MultiSensor_Options_SelectedValueChanged(object sender, EventArgs e)
        {            
            // The row count is the number after the 'x' and before the '='. For example, "2 x 3 =
            // 6" becomes "2 x 3 ", then " 3 ", then 3 rows. The column count is vw_numSlaves
            // divided by the rows using integer division, so 6 units give 2 columns.
            if (comboBox_MultiSensor_Options.Enabled)
            {
                string vw_configuration = comboBox_MultiSensor_Options.Text;
                vw_configuration = vw_configuration.Substring(0, vw_configuration.IndexOf('='));

                vw_configuration = vw_configuration.Split('x')[1];
                vw_configuration = vw_configuration.Trim();

                vw_numRows = UInt16.Parse(vw_configuration);                
                vw_numColumns = (ushort)(vw_numSlaves / vw_numRows);

                panel_MultiSensor_Landscape.Invalidate();
                panel_MultiSensor_Portrait.Invalidate();

                button_MultiSensor_Apply.Enabled = true;
            }
        }

        //codes to answer "Apply" clicked for Video Walls parameters
        private void button_MultiSensor_Apply_Click(object sender, EventArgs e)
        {
            // The button stays disabled until the combo box selection changes again. The row count
            // goes to parameter 58, equalization is forced, and then this UI-thread handler sleeps
            // for one second.
            button_MultiSensor_Apply.Enabled = false;
            //set parameter to device
            touchController.SetConfigParam(58, vw_numRows);
            //send force equalisation to mux            
            //following to trigger Mux for equalization end flag
            touchController.ForceEqualization();
            Thread.Sleep(1000);
        }

        //codes used to redraw the panels for "Video Walls configurations"
        private void panel_MultiSensor_Landscape_Paint(object sender, PaintEventArgs e)
        {
            VideoWalls_Paint(ScreenOrientation.Angle0, panel_MultiSensor_Landscape);
        }

        private void panel_MultiSensor_Portrait_Paint(object sender, PaintEventArgs e)
        {
            VideoWalls_Paint(ScreenOrientation.Angle90, panel_MultiSensor_Portrait);
        }

        /// <summary>
        /// Computes one tile size shared by every cell so that each tile stays 16:9. It fits the
        /// tile either to the width left per column after borders or to the height left per row,
        /// then lays out the grid from the panel's top-left corner.
        /// </summary>
        private void VideoWalls_Paint(ScreenOrientation so, Panel panel)
        {
            int border = 2;
            int lineWeight = 2;
            int oriX = 0;
            int oriY = 0;
            // Example: a 400x300 panel with 2 columns and 2 rows gives boxWidth (400 - 6) / 2 =
            // 197, boxHeight 110.8, matchHeight 147 and matchWidth 261.3. matchWidth is not below
            // 197, so the tile stays 197 by 110.8.
            float boxWidth = (panel.ClientSize.Width - ((vw_numColumns + 1) * border));
            boxWidth /= vw_numColumns;
            float boxHeight = boxWidth * 9 / 16;
            float matchHeight = (panel.ClientSize.Height - ((vw_numRows + 1) * lineWeight));
            matchHeight /= vw_numRows;
            float matchWidth = matchHeight * 16 / 9;
            if (matchWidth >= boxHeight)
            {
                if (matchWidth < boxWidth)
                    boxWidth = matchWidth;
                boxHeight = boxWidth * 9 / 16;
            }
            else
            {
                if (boxHeight > matchHeight)
                    boxHeight = matchHeight;
                boxWidth = boxHeight * 16 / 9;
            }
            // Portrait swaps the tile's sides, and the loop below swaps the roles of rows and
            // columns when it places tiles.
            if (so == ScreenOrientation.Angle90)
            {
                float orientFlip = boxHeight;
                boxHeight = boxWidth;
                boxWidth = orientFlip;
            }

            List<PointF> pts = new List<PointF>();
            for (int iColumn = 0; iColumn < vw_numColumns; iColumn++)
            {
                for (int iRow = 0; iRow < vw_numRows; iRow++)
                {
                    float xPos = oriX + boxWidth * iColumn + border * (iColumn + 1);
                    float yPos = oriY + boxHeight * iRow + lineWeight * (iRow + 1);
                    if (so == ScreenOrientation.Angle90)
                    {
                        xPos = oriX + boxWidth * iRow + border * (iRow + 1);
                        yPos = oriY + boxHeight * iColumn + lineWeight * (iColumn + 1);
                    }
                    pts.Add(new PointF(xPos, yPos));
                }
            }
            Brush b = Brushes.Green;
            Graphics g = panel.CreateGraphics();
            g.Clear(Color.LightGray);

            //draw videowalls
            foreach (PointF p in pts)
            {
                g.FillRectangle(b, p.X, p.Y, boxWidth, boxHeight);
            }
            g.Dispose();
        }

        //codes to return true for primary unit while videowalls configuration
        bool bIsPrimaryVideoWallsController()
        {
            bool bIsPrimaryVideoWallsController = false;

            // -1 means not yet known. The result is cached as 1 only when every condition holds;
            // otherwise the field stays -1 and the device is queried again on the next call. The
            // && chain skips the status reads for other controller types.
            if (isPrimaryVideoWallsController == -1)
            {
                if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500
                    && touchController.VideoWalls_isSupported == true
                    && touchController.GetStatusValue(61).Value == 1//mux support parameter and configured
                    && touchController.GetStatusValue(58).Value == 1)//NOT a slave unit
                {
                    isPrimaryVideoWallsController = 1;
                }
            }
            
            if (isPrimaryVideoWallsController == 1)
                bIsPrimaryVideoWallsController = true;
            return bIsPrimaryVideoWallsController;
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only during an explicit Dispose, then
            // lets the base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
