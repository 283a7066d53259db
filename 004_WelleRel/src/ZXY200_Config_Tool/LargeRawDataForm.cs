using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Bratetor.Widgets;

namespace ZXY200_Config_Tool
{
    public partial class LargeRawDataForm : Form
    {
        public LargeRawDataForm()
        {
            InitializeComponent();
        }

        private void LargeRawDataForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void panel_TestSensor_Resize(object sender, EventArgs e)
        {

            Control[] cellDisplayArray = this.Controls.Find("cellDisplayControl", true);

            // Make sure there is one cell display found with the expected name.
            if (cellDisplayArray.Length == 1)
            {
                CellDisplay cellDisplay = (CellDisplay)cellDisplayArray[0];

                // Calculate a width for the cell display that fits within a whole 
                // number of cells.
                double width = panel_TestSensor.Width / 80.0;
                width = System.Math.Floor(width);
                int cellWidth = (int)width * 80;
                cellDisplay.Width = cellWidth;

                // Calculate a height for the cell display that fits within a whole 
                // number of cells.
                double height = panel_TestSensor.Height / 48.0;
                height = System.Math.Floor(height);
                int cellHeight = (int)height * 48;
                cellDisplay.Height = cellHeight;

                // Centralise the cell display if there is any extra space which cannot 
                // be used.
                int cellDisplayLeftX = (panel_TestSensor.Width - cellWidth) / 2;
                int cellDisplayTopY = (panel_TestSensor.Height - cellHeight) / 2;
                cellDisplay.Location = new Point(cellDisplayLeftX, cellDisplayTopY);
            }
        }
    }
}
