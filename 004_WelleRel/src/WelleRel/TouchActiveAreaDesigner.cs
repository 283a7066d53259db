/*
 * Lets the user view and edit the ten touch active areas held by a MultiTouchController. On load,
 * each area is read into the list box as a text line and into the shared allData array; the
 * drawing panel paints from allData, and a timer polls the controller to show a live X,Y pair.
 * Selecting a line parses that text back into the edit boxes. Every edit rebuilds the
 * touchActiveArea field and enables Save only when all eight values parse and each top-left is not
 * past its bottom-right. Save, Delete and Reset write to the controller and then reread all ten
 * areas, so the list, array and drawing stay in step.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Bratetor.Comms;

namespace WelleRel
{
    public partial class TouchActiveAreaDesigner : Form
    {
        /// <summary>
        /// Controller passed in by the constructor; every read and write of areas and status values
        /// goes through it.
        /// </summary>
        MultiTouchController multiTouchController;
        /// <summary>
        /// Working area that BuildTouchActiveArea fills from the edit boxes and that Save sends to
        /// the controller.
        /// </summary>
        MultiTouchController.TouchActiveArea touchActiveArea;

        /// <summary>
        /// List index selected again after each reread; only Save updates it, so after Delete or
        /// Reset the selection returns to the last saved row, or 0 if none.
        /// </summary>
        int rememberIndex = 0;

        /// <summary>
        /// Four corner values per area for ten areas, in the order TL.X, TL.Y, BR.X, BR.Y; area n
        /// starts at index n * 4. Paint and GetAllTouchActiveAreas hold a Monitor lock on it.
        /// </summary>
        ushort[] allData = new ushort[(10 * 4)];

        public TouchActiveAreaDesigner(MultiTouchController newMultiTouchController)
        {
            InitializeComponent();

            multiTouchController = newMultiTouchController;
        }

        private void TouchActiveAreaDesigner_Load(object sender, EventArgs e)
        {
            int width = 1024;
            int height = 1024;
            int x = 0;
            int y = 0;

            panel_Drawing.Size = new Size(width, height);
            // Centres the 1024-pixel panel vertically; for a form height of 1080, y = (1080 -
            // 1024) / 2 = 28.
            y = (Size.Height - 1024) / 2;
            panel_Drawing.Location = new Point(x, y);

            // The controls panel takes the rest of the form width, placed right of the drawing
            // panel.
            width = this.Width - panel_Drawing.Size.Width;
            height = this.Height;
            panel_Controls.Size = new Size(width, height);
            x = panel_Drawing.Size.Width;
            y = 0;
            panel_Controls.Location = new Point(x, y);

            GetAllTouchActiveAreas();

            // Polling starts only after the areas are loaded.
            timer1.Enabled = true;
        }

        private void TouchActiveAreaDesigner_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops polling so no tick reaches the controller while the form closes.
            timer1.Enabled = false;
        }

        /// <summary>
        /// Runs at the timer's default interval, since the designer sets none. Status value 227
        /// becomes X and 226 becomes Y; the label changes only when both reads return a value, and
        /// Y is not read if X fails.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            TouchController.StatusValue tcsv = null;
            int statusX = 0;
            int statusY = 0;

            tcsv = null;
            tcsv = multiTouchController.GetStatusValue(227);
            if (tcsv != null)
            {
                statusX = tcsv.Value;

                tcsv = null;
                tcsv = multiTouchController.GetStatusValue(226);
                if (tcsv != null)
                {
                    statusY = tcsv.Value;
                    // D4 pads to four digits, so X = 37 and Y = 5 show as <0037,0005>.
                    label_ShowXY.Text = ("<" + statusX.ToString("D4")) + "," + (statusY.ToString("D4") + ">");
                }
            }
        }

        private void panel_Drawing_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.Clear(Color.Black); 

            int p1x = 0;
            int p1y = 0;
            int p2x = 0;
            int p2y = 0;

            bool lockTaken = false;
            try
            {
                Monitor.Enter(allData, ref lockTaken);
                // Before the list is filled the count is 0 and nothing is drawn.
                for (int x = 0; x < listBox_TouchActiveAreas.Items.Count; x++)
                {
                    // Raw coordinates are divided by 4 to fit the 1024-pixel panel, so a raw 2048
                    // is drawn at pixel 512.
                    p1x = allData[(x * 4)] / 4; 
                    p1y = allData[(x * 4) + 1] / 4;
                    p2x = allData[(x * 4) + 2] / 4;
                    p2y = allData[(x * 4) + 3] / 4;

                    // Skips areas with any scaled corner off the panel; a deleted area holds
                    // 65535, which scales to 16383 and is never drawn.
                    if ((p1x < 1024) && (p1y < 1024) && (p2x < 1024) && (p2y < 1024))
                    {
                        e.Graphics.FillRectangle(Brushes.Red, p1x, p1y, (p2x - p1x), (p2y - p1y));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(allData);
            }
        }

        private void GetAllTouchActiveAreas()
        {
            // Every ten ids are reread from the controller; afterwards touchActiveArea holds the
            // last area fetched, which BuildTouchActiveArea then overwrites when the selection is
            // restored.
            touchActiveArea = new MultiTouchController.TouchActiveArea();

            listBox_TouchActiveAreas.Items.Clear();
            // Rows are added in id order, so list index and area id match.
            for (int x = 0; x < 10; x ++)
            {
                touchActiveArea = multiTouchController.GetTouchActiveArea((byte)x);
                string infoString =  TouchActiveAreaToString(touchActiveArea);
                listBox_TouchActiveAreas.Items.Add(infoString);

                bool lockTaken = false;
                try
                {
                    Monitor.Enter(allData, ref lockTaken);
                    allData[(x * 4)] = (ushort)touchActiveArea.TopLeft.X;
                    allData[(x * 4) + 1] = (ushort)touchActiveArea.TopLeft.Y;
                    allData[(x * 4) + 2] = (ushort)touchActiveArea.BottomRight.X;
                    allData[(x * 4) + 3] = (ushort)touchActiveArea.BottomRight.Y;
                }
                finally
                {
                    // Ensure that the lock is released.
                    if (lockTaken)
                        Monitor.Exit(allData);
                }
            }

            if (listBox_TouchActiveAreas.Items.Count == 0)
            {
                rememberIndex = 0;
            }

            if (listBox_TouchActiveAreas.Items.Count > 0)
            {
                // RESET THE LIST BOX
                listBox_TouchActiveAreas.SelectedIndex = rememberIndex;
            }

            if (listBox_TouchActiveAreas.Items.Count > 0)
            {
                button_ActiveAreas_Delete.Enabled = true;
                button_ActiveAreas_Reset.Enabled = true;
            }

            // Repaints from the freshly filled allData.
            panel_Drawing.Invalidate();
        }

        private void listBox_TouchActiveAreas_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The null check skips the case where nothing is selected.
            if (listBox_TouchActiveAreas.SelectedItem != null)
            {
                string selectedText = listBox_TouchActiveAreas.SelectedItem.ToString();
                // IndexOf returns the first match, and the plain keys come before their Remap_
                // forms in the line, so "TL.X=" finds the TL.X field rather than Remap_TL.X. Each
                // assignment fires a TextChanged handler, so Save is only settled after the last
                // box is set.
                textBox_ActiveAreas_TopLeft_X.Text = GetTextBoxForTouchActiveArea(selectedText, "TL.X=");
                textBox_ActiveAreas_TopLeft_Y.Text = GetTextBoxForTouchActiveArea(selectedText, "TL.Y=");
                textBox_ActiveAreas_BottomRight_X.Text = GetTextBoxForTouchActiveArea(selectedText, "BR.X=");
                textBox_ActiveAreas_BottomRight_Y.Text = GetTextBoxForTouchActiveArea(selectedText, "BR.Y=");
                string action = GetTextBoxForTouchActiveArea(selectedText, "A=");
                // Matches the enum name written by TouchActiveAreaToString; any other text selects
                // Normal. Setting the radio buttons before the remap boxes makes their enabled
                // state follow the mode.
                switch (action)
                {
                    case "REMAP": 
                        radioButton_ActiveAreas_Remap.Checked = true;
                        break;
                    default:
                        radioButton_ActiveAreas_Normal.Checked = true;
                        break;
                }
                textBox_ActiveAreas_Remap_TopLeft_X.Text = GetTextBoxForTouchActiveArea(selectedText, "Remap_TL.X=");
                textBox_ActiveAreas_Remap_TopLeft_Y.Text = GetTextBoxForTouchActiveArea(selectedText, "Remap_TL.Y=");
                textBox_ActiveAreas_Remap_BottomRight_X.Text = GetTextBoxForTouchActiveArea(selectedText, "Remap_BR.X=");
                textBox_ActiveAreas_Remap_BottomRight_Y.Text = GetTextBoxForTouchActiveArea(selectedText, "Remap_BR.Y=");
            }
        }

        /// <summary>
        /// Returns the text after the key up to the next space, or an empty string when the key is
        /// missing or no space follows; for "ID=3    TL.X=0012    TL.Y=..." and key "TL.X=" it
        /// returns "0012".
        /// </summary>
        private string GetTextBoxForTouchActiveArea(string fullString, string searchString)
        {
            string rString = "";

            int pos = 0;
            string tempString = "";
            int pos2 = 0;

            pos = fullString.IndexOf(searchString);
            if (pos != -1)
            {
                tempString = fullString.Substring(pos + searchString.Length);
                pos2 = tempString.IndexOf(" ");
                if (pos2 != -1)
                {
                    rString = tempString.Substring(0, pos2);
                }
            }

            return rString;
        }

        private string TouchActiveAreaToString(MultiTouchController.TouchActiveArea touchActiveArea)
        {
            string rString;

            // This format is the one GetTextBoxForTouchActiveArea parses. Fields are separated by
            // spaces and values padded with D4 (12 becomes "0012"), and the closing " " gives
            // Remap_BR.Y the space the parser needs to end its value.
            rString = "ID=" + touchActiveArea.Id.ToString() +
                     "    TL.X=" + touchActiveArea.TopLeft.X.ToString("D4") +
                     "    TL.Y=" + touchActiveArea.TopLeft.Y.ToString("D4") +
                     "    BR.X=" + touchActiveArea.BottomRight.X.ToString("D4") + 
                     "    BR.Y=" + touchActiveArea.BottomRight.Y.ToString("D4") + 
                     "    A=" + touchActiveArea.Action.ToString() +
                     "    Remap_TL.X=" + touchActiveArea.Remap_TopLeft.X.ToString("D4") +
                     "    Remap_TL.Y=" + touchActiveArea.Remap_TopLeft.Y.ToString("D4") +
                     "    Remap_BR.X=" + touchActiveArea.Remap_BottomRight.X.ToString("D4") +
                     "    Remap_BR.Y=" + touchActiveArea.Remap_BottomRight.Y.ToString("D4") +
                     " ";

            return rString;
        }

        private void button_ActiveAreas_Save_Click(object sender, EventArgs e)
        {
            // Kept so the same row is selected again after the reread.
            rememberIndex = listBox_TouchActiveAreas.SelectedIndex;

            // Rebuilds from the current boxes so the sent area matches what is on screen.
            BuildTouchActiveArea();

            multiTouchController.SetTouchActiveArea(touchActiveArea);

            // Rereads from the controller, so the list shows what the controller holds after the
            // write.
            GetAllTouchActiveAreas();
        }

        private void button_ActiveAreas_Reset_Click(object sender, EventArgs e)
        {
            {
                multiTouchController.ResetTouchActiveAreas();
                GetAllTouchActiveAreas();
            }
        }

        private void button_ActiveAreas_Delete_Click(object sender, EventArgs e)
        {
            {
                // A deleted area is written as the selected id with every corner at 65535 and the
                // NORMAL action; Paint does not draw these.
                touchActiveArea = new MultiTouchController.TouchActiveArea();
                touchActiveArea.Id = (byte)listBox_TouchActiveAreas.SelectedIndex;
                touchActiveArea.TopLeft = new Point(65535, 65535);
                touchActiveArea.BottomRight = new Point(65535, 65535);
                touchActiveArea.Action = MultiTouchController.TouchActiveAreaAction.NORMAL;
                touchActiveArea.Remap_TopLeft = new Point(65535, 65535);
                touchActiveArea.Remap_BottomRight = new Point(65535, 65535);

                multiTouchController.SetTouchActiveArea(touchActiveArea);
                GetAllTouchActiveAreas();
            }
        }

        private void TouchActiveAreaDesigner_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so Escape closes it even while a child control has
            // focus; the form has no border to close it by.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private ushort[] TextBoxesToTouchActiveArray()
        {
            ushort[] taa = new ushort[4];

            return taa;
        }

        /// <summary>
        /// All eight TextChanged handlers rebuild the area so the Save button tracks each
        /// keystroke.
        /// </summary>
        private void textBox_ActiveAreas_TopLeft_X_TextChanged(object sender, EventArgs e)
        {
            BuildTouchActiveArea();
        }

        private void textBox_ActiveAreas_TopLeft_Y_TextChanged(object sender, EventArgs e)
        {
            BuildTouchActiveArea();
        }

        private void textBox_ActiveAreas_BottomRight_X_TextChanged(object sender, EventArgs e)
        {
            BuildTouchActiveArea();
        }

        private void textBox_ActiveAreas_BottomRight_Y_TextChanged(object sender, EventArgs e)
        {
            BuildTouchActiveArea();
        }

        private void textBox_ActiveAreas_Remap_TopLeft_X_TextChanged(object sender, EventArgs e)
        {
            BuildTouchActiveArea();
        }

        private void textBox_ActiveAreas_Remap_TopLeft_Y_TextChanged(object sender, EventArgs e)
        {
            BuildTouchActiveArea();
        }

        private void textBox_ActiveAreas_Remap_BottomRight_X_TextChanged(object sender, EventArgs e)
        {
            BuildTouchActiveArea();
        }

        private void textBox_ActiveAreas_Remap_BottomRight_Y_TextChanged(object sender, EventArgs e)
        {
            BuildTouchActiveArea();
        }

        void BuildTouchActiveArea()
        {
            // The id is the list index, which matches the area id because rows are added in id
            // order.
            touchActiveArea.Id = (byte)listBox_TouchActiveAreas.SelectedIndex;

            if (radioButton_ActiveAreas_Normal.Checked)
            {
                touchActiveArea.Action = MultiTouchController.TouchActiveAreaAction.NORMAL;
            }
            if (radioButton_ActiveAreas_Remap.Checked)
            {
                touchActiveArea.Action = MultiTouchController.TouchActiveAreaAction.REMAP;
            }

            bool tryParseOk = true;
            bool somethingWrong = false;
            ushort tempUshort = 0;

            int count = 0;
            // Parses the eight boxes in order and stops at the first that fails; fields after it
            // keep their previous values. After the eighth, count 8 reaches the default case,
            // which ends the loop with tryParseOk still true.
            while (tryParseOk && !somethingWrong)
            {
                switch (count)
                {
                    case 0:
                        // On failure TryParse yields 0, which is still stored; empty text,
                        // negatives and values above 65535 all fail.
                        tryParseOk = ushort.TryParse(textBox_ActiveAreas_TopLeft_X.Text, out tempUshort);
                        touchActiveArea.TopLeft.X = tempUshort;
                        break;
                    case 1:  
                        tryParseOk = ushort.TryParse(textBox_ActiveAreas_TopLeft_Y.Text, out tempUshort);
                        touchActiveArea.TopLeft.Y = tempUshort;
                        break;
                    case 2:
                        tryParseOk = ushort.TryParse(textBox_ActiveAreas_BottomRight_X.Text, out tempUshort);
                        touchActiveArea.BottomRight.X = tempUshort;
                        break;
                    case 3:
                        tryParseOk = ushort.TryParse(textBox_ActiveAreas_BottomRight_Y.Text, out tempUshort);
                        touchActiveArea.BottomRight.Y = tempUshort;
                        break;
                    case 4:
                        tryParseOk = ushort.TryParse(textBox_ActiveAreas_Remap_TopLeft_X.Text, out tempUshort);
                        touchActiveArea.Remap_TopLeft.X = tempUshort;
                        break;
                    case 5:
                        tryParseOk = ushort.TryParse(textBox_ActiveAreas_Remap_TopLeft_Y.Text, out tempUshort);
                        touchActiveArea.Remap_TopLeft.Y = tempUshort;
                        break;
                    case 6:
                        tryParseOk = ushort.TryParse(textBox_ActiveAreas_Remap_BottomRight_X.Text, out tempUshort);
                        touchActiveArea.Remap_BottomRight.X = tempUshort;
                        break;
                    case 7:
                        tryParseOk = ushort.TryParse(textBox_ActiveAreas_Remap_BottomRight_Y.Text, out tempUshort);
                        touchActiveArea.Remap_BottomRight.Y = tempUshort;
                        break;
                    default:
                        somethingWrong = true;
                        break;
                }

                if (tryParseOk)
                {
                    count++;
                }
            }

            // Rejects an area whose top-left lies past its bottom-right; TL.X 100 with BR.X 50
            // disables Save. Remap corners are checked even in Normal mode, where their boxes are
            // disabled but still parsed.
            if (touchActiveArea.TopLeft.X > touchActiveArea.BottomRight.X)
            {
                tryParseOk = false;
            }
            if (touchActiveArea.TopLeft.Y > touchActiveArea.BottomRight.Y)
            {
                tryParseOk = false;
            }

            if (touchActiveArea.Remap_TopLeft.X > touchActiveArea.Remap_BottomRight.X)
            {
                tryParseOk = false;
            }
            if (touchActiveArea.Remap_TopLeft.Y > touchActiveArea.Remap_BottomRight.Y)
            {
                tryParseOk = false;
            }

            button_ActiveAreas_Save.Enabled = tryParseOk;
        }

        /// <summary>
        /// Switching mode raises CheckedChanged on both radio buttons, so this pair of calls runs
        /// twice.
        /// </summary>
        private void radioButton_ActiveAreas_Normal_CheckedChanged(object sender, EventArgs e)
        {
            Enable_Remap_TextBoxes();
            BuildTouchActiveArea();
        }

        private void radioButton_ActiveAreas_Remap_CheckedChanged(object sender, EventArgs e)
        {
            Enable_Remap_TextBoxes();
            BuildTouchActiveArea();
        }

        /// <summary>
        /// Remap boxes are editable only in Remap mode.
        /// </summary>
        private void Enable_Remap_TextBoxes()
        {
            bool enable = false;
            if (radioButton_ActiveAreas_Remap.Checked) enable = true;

            textBox_ActiveAreas_Remap_TopLeft_X.Enabled = enable;
            textBox_ActiveAreas_Remap_TopLeft_Y.Enabled = enable;
            textBox_ActiveAreas_Remap_BottomRight_X.Enabled = enable;
            textBox_ActiveAreas_Remap_BottomRight_Y.Enabled = enable;
        }
    }
}
