/*
 * A modal dialog that collects four edge margins as percentages, plus optional Windows calibration
 * choices, and hands them back through public fields once the user confirms. The constructor
 * decides which Windows options are shown and enabled (depending on the caller's flag and admin
 * rights), sets each spinner's range and default, and centres the dialog over a given rectangle.
 * The OK handler copies the spinner values, shrinks any opposite pair whose sum exceeds the limit,
 * and closes with OK. The caller must set moreThanOneTouchscreen after construction and before the
 * form loads; Load and the 4-point radio handler then lock the margin panel and the OK button when
 * custom calibration would fail.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bratetor.SolriTro;
using System.Management;

namespace WelleRel
{
    public partial class CalibrateControlForm : Form
    {
        /// <summary>
        /// Margins stay at -1 unless OK is clicked, so a caller reading them after Cancel sees -1.
        /// </summary>
        public int top = -1;
        public int bottom = -1;
        public int left = -1;
        public int right = -1;
        public bool removeWindowsCalibration;
        public bool runWindowsStandardCalibration;

        /// <summary>
        /// Serves both as the spinner maximum and as the limit that the sum of each opposite pair
        /// is scaled down to.
        /// </summary>
        private const byte MAX_PERCENTAGE = 99;
        private const byte MIN_PERCENTAGE = 0;
        /// <summary>
        /// Replaces the designer's starting value of 5 for every spinner.
        /// </summary>
        private const byte DEFAULT_PERCENTAGE = 0;
        public bool moreThanOneTouchscreen;
        

        //-----------------------------------------------------------------------
        //	Constructor

        public CalibrateControlForm(Point formLocation, Size formSize, bool showWindowsCalibrationOptions)
        {
            InitializeComponent();

            // When false, the designer keeps this panel hidden and disabled with nothing checked,
            // so both Windows flags come back false and the multi-touchscreen lockout never
            // triggers, because it requires the 4-point radio to be checked.
            if (showWindowsCalibrationOptions)
            {
                //Windows calibration choices are available in addition to
                //the custom calibration options
                panel_WindowsCalibrationOptions.Visible = true;
                panel_WindowsCalibrationOptions.Enabled = true;

                //Windows specific calibration methods need administrative rights, so check for rights before enabling
                if (CommonFunctions.UserHasAdminRights())
                {
                    //If the user has admin rights, existing calibration
                    //should be removed by default and custom calibration should be the default option
                    checkBox_RemoveWindowsCalibration.Checked = true;
                    checkBox_RemoveWindowsCalibration.Enabled = true;
                    radioButton_Windows16PointCalibration.Visible = true;
                    radioButton_Windows16PointCalibration.Enabled = true;
                    // This fires the radio's CheckedChanged handler during construction; its
                    // lockout check does nothing yet, because moreThanOneTouchscreen is still
                    // false at this point.
                    radioButton_Custom4PointCalibration.Checked = true;
                    radioButton_Custom4PointCalibration.Visible = true;
                    radioButton_Custom4PointCalibration.Enabled = true;
                }
                else
                {
                    // Without admin rights both radios stay unchecked, so the OK button is never
                    // locked for multiple touchscreens.
                    label_CalibrateControl_RunAsAdmin_Message.Visible = true;
                }
            }


            // Limits are set before the values below so that every assignment falls within the
            // 0–99 range.
            numUpDown_Top.Maximum = (decimal)MAX_PERCENTAGE;
            numUpDown_Top.Minimum = (decimal)MIN_PERCENTAGE;
            numUpDown_Bottom.Maximum = (decimal)MAX_PERCENTAGE;
            numUpDown_Bottom.Minimum = (decimal)MIN_PERCENTAGE;
            numUpDown_Left.Maximum = (decimal)MAX_PERCENTAGE;
            numUpDown_Left.Minimum = (decimal)MIN_PERCENTAGE;
            numUpDown_Right.Maximum = (decimal)MAX_PERCENTAGE;
            numUpDown_Right.Minimum = (decimal)MIN_PERCENTAGE;

            numUpDown_Top.Value = (decimal)DEFAULT_PERCENTAGE;
            numUpDown_Bottom.Value = (decimal)DEFAULT_PERCENTAGE;
            numUpDown_Left.Value = (decimal)DEFAULT_PERCENTAGE;
            numUpDown_Right.Value = (decimal)DEFAULT_PERCENTAGE;


            //Certain customers edge filters/system default have the wrong edge size - set the defaults to a reasonable value to account for this
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
            {
                // This customization overrides the zero defaults with 5% top and bottom and 17%
                // left and right.
                numUpDown_Top.Value = (decimal)5;
                numUpDown_Bottom.Value = (decimal)5;
                numUpDown_Left.Value = (decimal)17;
                numUpDown_Right.Value = (decimal)17;
            }

            // This makes closing the dialog from the title bar report Cancel, since only the OK
            // handler sets OK.
            DialogResult = DialogResult.Cancel;

            button_OK.Select();

            // Centres the dialog on the caller's rectangle; for example, location (100,100), size
            // 800x600 and a 500x500 dialog give (100+400-250, 100+300-250) = (250,150).
            Point newFormLocation = new Point(formLocation.X + (formSize.Width / 2) - (Width / 2),
                                              formLocation.Y + (formSize.Height / 2) - (Height / 2));

            this.Location = newFormLocation;

        }
        //-----------------------------------------------------------------------
        //	Event handlers

        private void button_OK_Click(object sender, EventArgs e)
        {
            // The spinners have no decimal places, so the casts lose nothing.
            top = (Int32)numUpDown_Top.Value;
            bottom = (Int32)numUpDown_Bottom.Value;
            left = (Int32)numUpDown_Left.Value;
            right = (Int32)numUpDown_Right.Value;

            removeWindowsCalibration = (Boolean)checkBox_RemoveWindowsCalibration.Checked;
            runWindowsStandardCalibration = (Boolean)radioButton_Windows16PointCalibration.Checked;

            // See if both values fall within the 100%
            if ((top + bottom) > MAX_PERCENTAGE)
            {
                // Each point of excess adds 2% to the divisor. For example, top 60 and bottom 50
                // give excess 11 and scale 1.22, so top becomes 49 and bottom 40 after truncation,
                // a sum of 89.
                Int32 excess = top + bottom - MAX_PERCENTAGE;
                float scale = (100f + excess * 2) / 100f;

                top = (Int32)(top / scale);
                bottom = (Int32)(bottom / scale);
            }
            // The left/right pair is scaled the same way as top/bottom, independently of it.
            if ((left + right) > MAX_PERCENTAGE)
            {
                Int32 excess = left + right - MAX_PERCENTAGE;
                float scale = (100f + excess * 2) / 100f;

                left = (Int32)(left / scale);
                right = (Int32)(right / scale);
            }


            DialogResult = DialogResult.OK;
            this.Close();
        }

        //-----------------------------------------------------------------------

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        //-----------------------------------------------------------------------

        private void radioButton_Custom4PointCalibration_CheckedChanged(object sender, EventArgs e)
        {
            // Selecting the 16-point option unchecks this radio, which greys out all the margin
            // inputs because they are not used in that case.
            bool custom4PointCalibration = radioButton_Custom4PointCalibration.Checked;

            label_Top.Enabled = custom4PointCalibration;
            label_Left.Enabled = custom4PointCalibration;
            label_Bottom.Enabled = custom4PointCalibration;
            label_Right.Enabled = custom4PointCalibration;
            numUpDown_Bottom.Enabled = custom4PointCalibration;
            numUpDown_Left.Enabled = custom4PointCalibration;
            numUpDown_Right.Enabled = custom4PointCalibration;
            numUpDown_Top.Enabled = custom4PointCalibration;
            label_CalibrationControl_Instruction.Enabled = custom4PointCalibration;
            label_CustomCalibrationMargins.Enabled = custom4PointCalibration;

            // Runs after the enabling above, because that step would otherwise re-enable the
            // margin spinners even though multiple controllers are present.
            handleMoreThanOneTouchControllerConnected();
        }

        private void CalibrateControlForm_Load(object sender, EventArgs e)
        {
            // Runs here rather than in the constructor because the caller sets
            // moreThanOneTouchscreen only after constructing the form.
            handleMoreThanOneTouchControllerConnected();
        }

        private void handleMoreThanOneTouchControllerConnected()
        {
            //Windows does not allow custom calibration (the only type of calibration SelsaRex can do) if 
            //multiple touch controllers are connected
            if (moreThanOneTouchscreen && radioButton_Custom4PointCalibration.Checked)
            {
                // Disables everything in the margin panel, including the diagram, then re-enables
                // just the two labels so the warning stays readable.
                foreach (Control c in panel_CustomCalibrationMargins.Controls)
                {
                    c.Enabled = false;
                }

                //Change the label to indicate that the user must disconnect one of the touch controllers
                label_CustomCalibrationMargins.Enabled = true;
                label_CalibrationControl_Instruction.Enabled = true;
                label_CustomCalibrationMargins.Text = "Custom Calibration Problem";
                label_CustomCalibrationMargins.ForeColor = Color.Red;
                label_CalibrationControl_Instruction.ForeColor = Color.DarkRed;
                label_CalibrationControl_Instruction.Text = "The Windows 'tabcal.exe' application does not allow custom calibrations when more than one touchscreen controller is connected.\n" +
                                                             "Please disconnect all touchscreen controllers except the one that you want to calibrate.";

                // Only the 16-point radio handler turns OK back on.
                button_OK.Enabled = false;

            }
        }


        /// <summary>
        /// The two radios are mutually exclusive, so this handler also fires when the 4-point
        /// option is chosen and then locks OK again if several touchscreens are present.
        /// </summary>
        private void radioButton_Windows16PointCalibration_CheckedChanged(object sender, EventArgs e)
        {
            //Since custom calibration isn't required, re-enable the OK button
            if (radioButton_Windows16PointCalibration.Checked)
            {
                button_OK.Enabled = true;
            }
            else
            {
                if (moreThanOneTouchscreen)
                {
                    button_OK.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Selecting all the text on entry lets typing replace the whole value; the other three
        /// spinners do the same.
        /// </summary>
        private void numUpDown_Left_Enter(object sender, EventArgs e)
        {
            numUpDown_Left.Select(0, numUpDown_Left.Text.Length);
        }

        private void numUpDown_Top_Enter(object sender, EventArgs e)
        {
            numUpDown_Top.Select(0, numUpDown_Top.Text.Length);
        }

        private void numUpDown_Right_Enter(object sender, EventArgs e)
        {
            numUpDown_Right.Select(0, numUpDown_Right.Text.Length);
        }

        private void numUpDown_Bottom_Enter(object sender, EventArgs e)
        {
            numUpDown_Bottom.Select(0, numUpDown_Bottom.Text.Length);
        }       
    }
}
