/*
 * Runs a full-screen sequence of integration tests on a touch controller, then saves the results
 * and waits for the user to leave. The constructor picks a test object from the controller type.
 * Load starts a 1 s timer whose ticks advance that object's own state machine. When the object
 * returns 255, or the controller is gone, that timer stops and a 100 ms exit state machine takes
 * over: INIT, then SAVE_RESULTS (log plus configuration file), then WAIT_FOR_TOUCH. exitForm can
 * be reached from ESC, a panel click, a held touch or one customization, and it closes the form.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Threading;
using Bratetor.SolriTro;


namespace WelleRel
{
    public class IntegrationTestsForm : Form
    {
        /// <summary>
        /// Shared with the test object and the configuration saver; its type and commsPort are
        /// checked to detect a lost connection.
        /// </summary>
        private Bratetor.SolriTro.TouchController touchController = null;
        /// <summary>
        /// Stays null when the controller type matches no case, and then Load starts no test timer.
        /// </summary>
        private IntegrationTests iTests = null;
        /// <summary>
        /// NULL until startExitStateMachine sets INIT; the panel click handler only exits once this
        /// reaches WAIT_FOR_TOUCH.
        /// </summary>
        private States exitState = States.NULL;
        /// <summary>
        /// Counts processed exit-timer ticks; it is reset after saving and whenever no touch is
        /// seen, so it measures an unbroken hold.
        /// </summary>
        private ushort exitCounter_100ms;
        private Screen TargetScreen;
        /// <summary>
        /// Stays empty until SAVE_RESULTS stores the log folder; exitForm shows its message box
        /// only when this is non-empty.
        /// </summary>
        private string resultsLocation = "";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel_Centre;
        private System.Windows.Forms.Label label_Top;
        private System.Windows.Forms.Label label_Bottom;
        private System.Windows.Forms.Timer exitStateMachineTimer;
        private System.Windows.Forms.Panel panel_Form;
        private System.Windows.Forms.Timer integrationTestsTimer;

        /// <summary>
        /// States of the exit state machine only; the tests themselves keep their own state inside
        /// the test object.
        /// </summary>
        private enum States
        {
            NULL = 0,
            INIT = 1,
            SAVE_RESULTS,
            WAIT_FOR_TOUCH
        }
        public IntegrationTestsForm(Bratetor.SolriTro.TouchController newTouchController)
        {
            InitializeComponent();
            // Static reset, called before the controller-specific test object is built.
            IntegrationTest.resetTests();

            // Clears the designer placeholder text so nothing shows until a status is set.
            label_Bottom.Text = "";

            // Kept hidden until centreTheGraphics has placed it, which also makes it visible
            // again.
            panel_Centre.Visible = false;

            this.touchController = newTouchController;
            iTests = null;
            // Several controller types share one test class; any other type leaves iTests null.
            switch (this.touchController.touchControllerType)
            {
                default:
                    iTests = null;
                    break;
                case TouchController.TouchControllerType.ZXY100:
                    iTests = new IntegrationTests_ZXY100(this.touchController);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    iTests = new IntegrationTests_ZXY110(this.touchController);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    iTests = new IntegrationTests_MT(this.touchController);
                    break;
            }

            // Centring is repeated on Load and on every tick, because the form's size can change
            // after construction, for example when setScreen maximizes it.
            centreTheGraphics();
        }

        /// <summary>
        /// Start the integration tests.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IntegrationTestsForm_Load(object sender, EventArgs e)
        {
            if (iTests != null)
            {
                iTests.initStateMachine();

                iTests.initDisplay(ref panel_Centre);

                // The 1000 ms set here replaces the designer's 200 ms.
                this.integrationTestsTimer.Interval = 1000;
                this.integrationTestsTimer.Enabled = true;
            }

            centreTheGraphics();
        }

        private void integrationTestsTimer_Tick(object sender, EventArgs e)
        {
            runStateMachineForIntegrationTests();
        }

        private void centreTheGraphics()
        {
            // With the form at 1008x729 and the panel at 800x600, sideMargin is (1008-800)/2 = 104
            // and topMargin is 129/10 = 12 by integer division, so the panel sits high, not
            // vertically centred.
            int sideMargin = (this.Size.Width - panel_Centre.Size.Width) / 2;
            int topMargin = (this.Size.Height - panel_Centre.Size.Height)/10;
            this.panel_Centre.Location = new Point(sideMargin, topMargin);
            this.panel_Centre.Visible = true;

            //and the text to be central
            sideMargin = (panel_Centre.Size.Width - this.label_Top.Size.Width) / 2;
            // Only the horizontal position changes; for label_Top at width 618 inside 800 this
            // gives x = 91 and keeps its y of 9.
            topMargin = label_Top.Location.Y;
            this.label_Top.Location = new Point(sideMargin, topMargin);

            sideMargin = (panel_Centre.Size.Width - this.label_Bottom.Size.Width) / 2;
            topMargin = label_Bottom.Location.Y;
            this.label_Bottom.Location = new Point(sideMargin, topMargin);
        }

        /// <summary>
        /// Runs once per test-timer tick; each call advances the test object by one step and
        /// redraws into panel_Form.
        /// </summary>
        public void runStateMachineForIntegrationTests()
        {
            //abort if the connection has been lost.
            if (   this.touchController == null 
                || this.touchController.touchControllerType == TouchController.TouchControllerType.UNKNOWN)
            {
                // A lost controller still goes through the exit state machine, so the user can
                // leave by ESC.
                label_Bottom.Text = "COMMS FAILURE - press \"ESC\" key";
                label_Bottom.ForeColor = Color.Red;
                startExitStateMachine();
                return;

            }//end if the controller is null

            centreTheGraphics();

            //continue with the integration tests
            byte testProgress = this.iTests.runStateMachineForIntegrationTests(ref panel_Form);

            // A return of 255 is taken to mean the tests have finished; any other value keeps the
            // timer running.
            if (testProgress == 255)
            {
                startExitStateMachine();
            }

        }

        /// <summary>
        /// Disabling the test timer first stops any further test step from running once the exit
        /// sequence begins.
        /// </summary>
        private void startExitStateMachine()
        {
            //turn off the integration test timer
            this.integrationTestsTimer.Enabled = false;

            //run the exit timer to save the information.
            this.exitStateMachineTimer.Interval = 100;//100ms
            this.exitStateMachineTimer.Enabled = true;
            this.exitStateMachineTimer.Tick += new EventHandler(exitStateMachineTimer_Tick);
            this.exitStateMachineTimer.Start();

            //init the internal state machine
            this.exitState = States.INIT;
        }

        private void exitStateMachineTimer_Tick(object sender, EventArgs e)
        {
            //abort (and hope for the best) if we lost the connection
            if (this.touchController.commsPort == null)
            {
                return;
            }

            //shutdown the timer while we are manipulating the data
            exitStateMachineTimer.Enabled = false;

            this.exitCounter_100ms += 1;

            switch (this.exitState)
            {
                default:
                    break;

                case States.INIT:
                    label_Top.ForeColor = Color.Green;

                    //let the user know that we are done - doesn't matter what the result is
                    label_Top.Text = "Integration Tests Complete";

                    // INIT lasts a single tick and only updates the top label before saving
                    // starts.
                    this.exitState = States.SAVE_RESULTS;
                    break;

                case States.SAVE_RESULTS:
                    label_Bottom.Text = "Saving test results ...";

                    //get ready to save the results to file.
                    ZyLogFile logFile = new ZyLogFile("IntegrationTestResults");
                    logFile.enableConsoleOutput(false);
                    logFile.enableMilliSeconds(false);
                    logFile.enableTimeStamps(false);


                    //clear the log file if it is getting too big
                    if (System.IO.File.Exists(logFile.logFilePath) == true)
                    {
                        System.IO.FileInfo lfInfo = new System.IO.FileInfo(logFile.logFilePath);

                        // The limit is 1,048,576 bytes; a larger log is deleted and the code
                        // pauses 3 s before the new header is written.
                        if (lfInfo.Length > (1024L * 1024L))
                        {
                            System.IO.File.Delete(logFile.logFilePath);
                            System.Threading.Thread.Sleep(3000);
                        }
                    }
                    
                    logFile.LogHeader("Results of Integration Tests");

                    //and then log the rest

                    string testResults = GetTestResultString();

                    //save the test results to a file
                    logFile.Write(testResults);

                    //save all the controller settings to a log file
                    SaveConfigurationFile savefile = new SaveConfigurationFile(ref this.touchController);
                    // The configuration file goes next to the log, with every ".log" in the path
                    // replaced by ".zys".
                    savefile.setFilename(logFile.logFilePath.Replace(".log",".zys"));
                    savefile.saveConfiguration();

                    // Blocks this tick, polling every 100 ms until the saver reports 100 or more;
                    // DoEvents lets the label repaint, and "D2" shows 7 as "07".
                    int progress = 0;
                    do
                    {
                        progress = savefile.getProgress();
                        label_Bottom.Text = ("Saving test results ... " + progress.ToString("D2") + "% complete");
                        Application.DoEvents();
                         
                        Thread.Sleep(100);

                    } while (progress < 100);

                    savefile = null;

                    resultsLocation = System.IO.Path.GetDirectoryName(logFile.logFilePath);

                    // Reset so that the 2 s hold in WAIT_FOR_TOUCH is timed from zero.
                    this.exitCounter_100ms = 0;//reset the counter
                    this.exitState = States.WAIT_FOR_TOUCH;
                    break;

                case States.WAIT_FOR_TOUCH:
                    // This one customization closes at once, and exitForm also skips the message
                    // box for it.
                    if (Customizations.thisCustomization == Customizations.CustomizationOptions.PELDANO_ARC)
                    {
                        exitForm();
                    }
                    else
                    {
                        label_Bottom.Text = "Tests completed, press \"ESC\" key or touch and hold to exit";
                        label_Bottom.ForeColor = Color.Green;
                        // While touched, the counter keeps rising by one per 100 ms tick and exit
                        // happens at 20 ticks; releasing sets it back to 0.
                        if (touchController.isTouched() == true)
                        {
                            //allow 2 seconds to exit
                            if (this.exitCounter_100ms >= (2 * 10))
                            {
                                this.exitStateMachineTimer.Enabled = false;
                                exitForm();
                            }
                        }
                        else
                        {
                            exitCounter_100ms = 0;
                        }
                    }
                    break;


            }//end switch state

            centreTheGraphics();

            //restart the timer
            if (this.Visible && !this.IsDisposed)
            {
                exitStateMachineTimer.Enabled = true;
            }

        }

        /// <summary>
        /// Exit the form when the ESC key is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void IntegrationTestsForm_KeyDown(object sender, KeyEventArgs e)
        {
            // ESC exits in any state, including while the tests are still running.
            if (e.KeyCode == Keys.Escape)
            {
                exitForm();
            }
        }

        /// <summary>
        /// Exit the form when the user taps the panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_Form_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicks before the results are saved are ignored.
            if (this.exitState == States.WAIT_FOR_TOUCH)
            {
                exitForm();
            }
        }

        /// <summary>
        /// Clean Up and exit the form
        /// </summary>
        private void exitForm()
        {
            // Stopped first so that no further tick runs against a closing form.
            exitStateMachineTimer.Enabled = false;

            if (this.touchController.commsPort != null)
            {
                // The controller is returned to report mode only when it is in raw data mode and
                // the port still exists.
                TouchController.RawDataState rds = this.touchController.rawDataState;

                //always return the controller to Report mode if we've left it in "Raw Data Mode"
                if (rds == TouchController.RawDataState.RawDataMode)
                {
                    bool ok = this.touchController.SetRawDataMode(false);
                }

                if (   resultsLocation != ""
                    && Customizations.thisCustomization != Customizations.CustomizationOptions.PELDANO_ARC)
                {
                    System.Windows.Forms.MessageBox.Show("Detailed results of the Integration Tests have been saved to the folder:\n\n" + "'" + resultsLocation + "'");
                }
            }

            this.Close();
        }

        /// <summary>
        /// Return a string full of the test results
        /// </summary>
        /// <returns></returns>
        public string GetTestResultString()
        {
            // The text starts with two blank lines, then a block of version strings, then the test
            // object's own results.
            StringBuilder strb = new StringBuilder("\r\n\r\n");

            strb.Append("SelsaRex               : " + BuildData_SelsaRex.InLineVersion() + "\r\n");
            strb.Append("\r\n");
            strb.Append("Hardware               : ");
            strb.Append(this.touchController.GetVersionStringId(Bratetor.SolriTro.VersionStringId.HARDWARE_VERSION_STRING_ID) + "\r\n");
            
            strb.Append("Firmware               : ");
            strb.Append(this.touchController.GetVersionStringId(Bratetor.SolriTro.VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID) + "\r\n");
            
            strb.Append("Firmware Customization : ");
            strb.Append(this.touchController.GetVersionStringId(Bratetor.SolriTro.VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID) + "\r\n");
            
            strb.Append("Bootloader Firmware    : ");
            strb.Append(this.touchController.GetVersionStringId(Bratetor.SolriTro.VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID) + "\r\n");
            
            strb.Append("ControllerID           : ");
            strb.Append(this.touchController.UniqueProcessorID);
            strb.Append("\r\n\r\n");

            strb.Append(this.iTests.GetTestResultString());

            return strb.ToString();

        }

        //Which screen are we to appear on?
        internal void setScreen(Screen thisScreen)
        {
            this.TargetScreen = thisScreen;
            // Placing the form at the screen's top-left before maximizing makes it maximize on
            // that screen; the designer's Manual start position lets Location take effect.
            this.Location = new Point(TargetScreen.Bounds.Left, TargetScreen.Bounds.Top);
            this.WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns both timers, so disposing it also disposes them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form: panel_Form fills it and holds panel_Centre with the two labels. The
        /// exit timer's Tick is attached in startExitStateMachine, not here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_Centre = new System.Windows.Forms.Panel();
            this.label_Top = new System.Windows.Forms.Label();
            this.label_Bottom = new System.Windows.Forms.Label();
            this.exitStateMachineTimer = new System.Windows.Forms.Timer(this.components);
            this.panel_Form = new System.Windows.Forms.Panel();
            this.integrationTestsTimer = new System.Windows.Forms.Timer(this.components);
            this.panel_Centre.SuspendLayout();
            this.panel_Form.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Centre
            // 
            this.panel_Centre.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_Centre.Controls.Add(this.label_Top);
            this.panel_Centre.Controls.Add(this.label_Bottom);
            this.panel_Centre.ForeColor = System.Drawing.Color.Blue;
            this.panel_Centre.Location = new System.Drawing.Point(29, 13);
            this.panel_Centre.Margin = new System.Windows.Forms.Padding(4);
            this.panel_Centre.Name = "panel_Centre";
            this.panel_Centre.Size = new System.Drawing.Size(800, 600);
            this.panel_Centre.TabIndex = 0;
            // 
            // label_Top
            // 
            this.label_Top.AutoSize = true;
            this.label_Top.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Top.ForeColor = System.Drawing.Color.Red;
            this.label_Top.Location = new System.Drawing.Point(122, 9);
            this.label_Top.Name = "label_Top";
            this.label_Top.Size = new System.Drawing.Size(618, 24);
            this.label_Top.TabIndex = 0;
            this.label_Top.Text = "Integration Tests in progress...  *DO NOT TOUCH THE SENSOR*";
            this.label_Top.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label_Bottom
            // 
            this.label_Bottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Bottom.Location = new System.Drawing.Point(132, 553);
            this.label_Bottom.Name = "label_Bottom";
            this.label_Bottom.Size = new System.Drawing.Size(667, 25);
            this.label_Bottom.TabIndex = 103;
            this.label_Bottom.Text = "allDone";
            this.label_Bottom.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel_Form
            // 
            this.panel_Form.Controls.Add(this.panel_Centre);
            this.panel_Form.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Form.Location = new System.Drawing.Point(0, 0);
            this.panel_Form.Name = "panel_Form";
            this.panel_Form.Size = new System.Drawing.Size(1008, 729);
            this.panel_Form.TabIndex = 1;
            this.panel_Form.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel_Form_MouseClick);
            // 
            // integrationTestsTimer
            // 
            this.integrationTestsTimer.Interval = 200;
            this.integrationTestsTimer.Tick += new System.EventHandler(this.integrationTestsTimer_Tick);
            // 
            // IntegrationTestsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Controls.Add(this.panel_Form);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IntegrationTestsForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SelsaRex - Integration Tests. Press ESC to exit.";
            this.Load += new System.EventHandler(this.IntegrationTestsForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IntegrationTestsForm_KeyDown);
            this.panel_Centre.ResumeLayout(false);
            this.panel_Centre.PerformLayout();
            this.panel_Form.ResumeLayout(false);
            this.ResumeLayout(false);
        }


    }//end class

}//end namespace
