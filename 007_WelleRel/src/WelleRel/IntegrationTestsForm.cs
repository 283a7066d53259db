/*
 * Runs a touch controller's integration tests on a form and then walks the user through exiting.
 * The constructor picks a test object that matches the controller type. On load it initialises
 * that object's state machine and display and starts a one-second timer whose ticks step the
 * tests. When the tests return 0xFF, or the controller is missing, the test timer stops and a 100
 * ms exit timer runs a small state machine: show completion, wait one second, then wait for a
 * two-second hold or a click. Exiting turns raw data mode off if it is on, may copy a text report
 * to the clipboard, and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using Bratetor.Comms;
using Bratetor.Utils;

namespace WelleRel
{
    public partial class IntegrationTestsForm : Form
    {
        #region Private VARIABLES
        private TouchController touchController;
        private IntegrationTests iTests;

        /// <summary>
        /// NULL is the field's default value, so no exit step does anything until
        /// startExitStateMachine sets INIT.
        /// </summary>
        private enum States : int { NULL = 0, INIT, WAIT_FOR_ONE_SECOND, WAIT_FOR_TOUCH };
        private States exitState;
        /// <summary>
        /// Counts 100 ms exit-timer ticks; it is reset on entering WAIT_FOR_TOUCH and on every
        /// untouched tick, so there it measures an unbroken hold.
        /// </summary>
        private UInt16 exitCounter_100ms;
        private Screen TargetScreen;
        /// <summary>
        /// When false, exitForm closes without building the report or asking about the clipboard; a
        /// comms failure clears it.
        /// </summary>
        private bool copy2ClipboardOption = true;
        #endregion

        #region CLASS CONSTRUCTORS
        public IntegrationTestsForm(TouchController newTouchController)
        {
            InitializeComponent();

            // Clears the test state held on the class before a new test object is built.
            IntegrationTest.resetTests();
            this.finished_Label.Text = "";
            panel_Centre.Visible = false;
            touchController = newTouchController;
            iTests = null;

            // Both MT types share one implementation; any other type leaves iTests null, so the
            // load handler starts no test timer.
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    iTests = new IntegrationTests_ZXY100(this.touchController);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    iTests = new IntegrationTests_ZXY110(this.touchController);
                    break;
                case TouchController.TouchControllerType.MT310S:
                case TouchController.TouchControllerType.MT210S:
                    iTests = new IntegrationTests_MT(this.touchController);
                    break;
                default:
                    iTests = null;
                    break;
            }
            movePanelToCentre();
        }
        private void IntegrationTestsForm_Load(object sender, EventArgs e)
        {
            if (iTests != null)
            {
                iTests.initStateMachine();
                iTests.initDisplay(ref this.panel_Centre);

                // Overrides the designer's 200 ms interval, so the test state machine steps once
                // per second.
                this.integrationTestsTimer.Interval = 1000;
                this.integrationTestsTimer.Enabled = true;
            }
            movePanelToCentre();
        }
        #endregion


        #region INTEGRATION TEST ROUTINES
        private void integrationTestsTimer_Tick(object sender, EventArgs e)
        {
            runStateMachineForIntegrationTests();
        }


        private void movePanelToCentre()
        {
            int x, y;
            // Centres horizontally and places the panel a tenth of the spare height from the top;
            // for example, a form 1008 wide and a panel 933 wide give x = 75 / 2 = 37 with integer
            // division.
            x = (this.Size.Width - panel_Centre.Size.Width) / 2;
            y = (this.Size.Height - panel_Centre.Size.Height) / 10;
            panel_Centre.Location = new Point(x, y);
            panel_Centre.Visible = true;
        }

        public void runStateMachineForIntegrationTests()
        {
            // A missing or NULL-type controller ends the run with a red failure message and no
            // clipboard offer, and goes straight to the exit sequence.
            if (this.touchController == null || 
                touchController.touchControllerType == TouchController.TouchControllerType.NULL)
            {
                this.finished_Label.Text = "COMMS FAILURE - press \"ESC\" key";
                this.finished_Label.ForeColor = Color.Red;
                this.copy2ClipboardOption = false;
                startExitStateMachine();
                return;
            }

            // Re-centred on every tick, so the panel follows any change in the form's size.
            this.movePanelToCentre();

            // The test object advances one step per call; 0xFF marks the end of the tests, and any
            // other value keeps the test timer running.
            if (iTests.runStateMachineForIntegrationTests(ref this.panel_Form) == 0xFF)
            {
                startExitStateMachine();
            }
        }

        private void startExitStateMachine()
        {
            // Stops test ticks so the test state machine is not stepped again during the exit
            // sequence.
            this.integrationTestsTimer.Enabled = false;
            this.exitStateMachineTimer.Interval = 100;
            this.exitStateMachineTimer.Enabled = true;
            this.exitStateMachineTimer.Tick += new EventHandler(exitStateMachineTimer_Tick);
            this.exitStateMachineTimer.Start();

            this.exitState = States.INIT;
        }

        private void exitStateMachineTimer_Tick(object sender, EventArgs e)
        {
            // Disabled while a tick is handled and re-enabled at the end, unless the form is
            // exiting, so tick handling never overlaps.
            exitStateMachineTimer.Enabled = false;
            exitCounter_100ms++;

            switch (exitState)
            {
                default:
                case States.NULL:
                    break;

                case States.INIT:
                    label1.ForeColor = Color.Green;
                    label1.Text = "Integration Tests Complete";

                    this.exitState = States.WAIT_FOR_ONE_SECOND;
                    break;

                case States.WAIT_FOR_ONE_SECOND:
                    // Counting starts from the INIT tick, so the message appears on about the
                    // tenth tick after the exit sequence starts.
                    if (exitCounter_100ms >= 10)// 100mS per click therefore wait for 1 second
                    {   
                        this.finished_Label.Text = "Tests completed, press \"ESC\" key";
                        this.finished_Label.Text += " or touch and hold to exit";
                        this.exitCounter_100ms = 0;
                        this.exitState = States.WAIT_FOR_TOUCH;
                    }
                    break;

                case States.WAIT_FOR_TOUCH:
                    // The counter only grows while the sensor is touched, so exiting needs 20
                    // consecutive touched ticks, about two seconds.
                    if (touchController.isTouched())
                    {
                        // Wait two seconds then exit
                        if (exitCounter_100ms >= 20)
                        {
                            this.exitStateMachineTimer.Enabled = false;
                            this.exitForm();
                            return;
                        }
                    }
                    else
                    {
                        this.exitCounter_100ms = 0;
                    }
                    break;
            }
            exitStateMachineTimer.Enabled = true;
        }


        public void IntegrationTestsForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape exits at any time, even while the tests are still running.
            if (e.KeyCode == Keys.Escape)
                exitForm();
        }

        private void panel_Form_MouseClick(object sender, MouseEventArgs e)
        {
            // A click on the background panel only exits once the tests are done and the form is
            // waiting for a touch.
            if (this.exitState == States.WAIT_FOR_TOUCH)
                this.exitForm();
        }

        #endregion

        private void exitForm()
        {
            this.exitStateMachineTimer.Enabled = false;
            // Raw data mode is switched off on exit only when it is currently enabled.
            switch (touchController.rawDataState)
            {
                case Bratetor.Comms.TouchController.RawDataState.ENABLED:
                    touchController.SetRawDataMode(false);
                    break;

                case Bratetor.Comms.TouchController.RawDataState.DISABLED:
                    break;
            }

            string testResults = "";
            if (this.copy2ClipboardOption)
            {
                testResults = GetTestResultString();

                string messageText = "Would you like to copy the results to the clipboard?\n";

                // The default button is Cancel, so pressing Enter leaves the clipboard unchanged.
                DialogResult dr = MessageBox.Show(messageText, "Integration Tests",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2);

                if (dr == DialogResult.OK)
                {
                    Clipboard.SetText(testResults);
                }             
            }
            Close();
        }

        /// <summary>
        /// Builds a header with the application and library revisions, the controller's version
        /// strings and its unique ID, then appends the test object's own results when one exists.
        /// </summary>
        public string GetTestResultString()
        {
            StringBuilder s = new StringBuilder("Results of the Bratetor Touchscreen Controller " +
                                "Integration Tests\r\n\r\n");
            s.Append("SelsaRex Version       : " + SelsaRex_Label.Revision + "\r\n");
            s.Append("Library Version        : " + BratetorSDKDetails.RevisionVersion.ToString() + "\r\n");
            s.Append("\r\n");
            s.Append("Hardware               : ");
            s.Append(touchController.GetVersionStringId(VersionStringId.HARDWARE) + "\r\n");
            s.Append("Firmware               : ");
            s.Append(touchController.GetVersionStringId(VersionStringId.FIRMWARE) + "\r\n");
            s.Append("Firmware Customization : ");
            s.Append(touchController.GetVersionStringId(VersionStringId.CUSTOMIZE) + "\r\n");
            s.Append("Bootloader Firmware    : ");
            s.Append(touchController.GetVersionStringId(VersionStringId.BOOTLOADER) + "\r\n");
            s.Append("ControllerID           : ");
            s.Append(this.touchController.UniqueProcessorID);
            s.Append("\r\n\r\n");

            if (iTests != null)
                s.Append(iTests.GetTestResultString());

            return (s.ToString());
        }

        internal void setScreen(Screen thisScreen)
        {
            this.TargetScreen = thisScreen;
            // Moves the form to the top-left of the chosen screen's bounds before maximising, so
            // the maximised form opens on that screen.
            this.Location =
                new System.Drawing.Point(TargetScreen.Bounds.Left, TargetScreen.Bounds.Top);
                this.WindowState = FormWindowState.Maximized;
        }
    }
}
