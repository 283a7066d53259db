/*
 * Handles the install-wizard and manual-setup controls of the main form for an attached touch
 * controller, and branches throughout on touchController.touchControllerType. The wizard actions
 * (integration tests, basic setup, calibration and touch test) wrap their work in
 * enableWizardButtons(false) and enableWizardButtons(true). While a modal form or the calibration
 * owns the controller, they set the shared pausePolling and no_GetFields flags. The two
 * suggested-settings buttons only build a text table from the controller type and the X+Y wire
 * count and show it in a message box. Each slider pairs an UpdateGraphics_ method, which refreshes
 * a label on every scroll step, with an UpdateController_ method, which writes the value to the
 * controller on mouse-up or on an arrow-button click.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using Bratetor.SolriTro;

namespace WelleRel
{
    public partial class WelleRel_Form : Form
    {
        /// <summary>
        /// Decides which install-wizard buttons can be used and shows the busy state. Enabling
        /// needs a controller, enable set to true and bIsPrimaryVideoWallsController() returning
        /// false. If any of these fails, all four buttons are turned off. Integration tests and
        /// basic setup follow the controller's support flags, calibration is handed to
        /// enableCalibrationButtons, and touch test depends on the port type.
        /// </summary>
        private void enableWizardButtons(bool enable)
        {
            if ((touchController != null) && (enable) && (!bIsPrimaryVideoWallsController()))
            {
                button_InstallWizard_IntegrationTests.Enabled = touchController.IntegrationTests_isSupported;
                button_InstallWizard_BasicSetup.Enabled = touchController.BasicSetup_isSupported;
                enableCalibrationButtons();
                // The external touch test program is offered only when the controller's comms port
                // is USB. Any other port type leaves that button disabled.
                if (touchController.commsPort.commsPortType == Bratetor.SolriTro.CommsPort.CommsPortType.USB)
                {
                    button_InstallWizard_TouchTest.Enabled = true;
                }
                else
                {
                    button_InstallWizard_TouchTest.Enabled = false;
                }
            }
            else
            {
                button_InstallWizard_IntegrationTests.Enabled = false;
                button_InstallWizard_BasicSetup.Enabled = false;
                button_InstallWizard_Calibrate.Enabled = false;
                button_InstallWizard_TouchTest.Enabled = false;
            }

            // With enable false the wait cursor is shown; with enable true the default cursor
            // comes back.
            if (enable)
            {
                this.Cursor = Cursors.Default;
            }
            else
            {
                this.Cursor = Cursors.WaitCursor;
            }
            // Invalidate plus DoEvents makes the new button states and cursor appear at once. Most
            // callers go straight on to block the UI thread in ShowDialog, WaitForExit or a
            // message box, so without this the screen would not update until they return.
            this.Invalidate();
            Application.DoEvents();
        }

        /// <summary>
        /// Runs the integration tests in a modal form on the screen mapped to this controller. A
        /// form is created only when myIntegrationTestsForm holds none. Any exception goes to
        /// closeMe with ExitType.IT_Exception and the exception message, instead of re-enabling the
        /// buttons.
        /// </summary>
        public void button_InstallWizard_IntegrationTests_Click(object sender, EventArgs e)
        {
            // The handler is public, so it checks Enabled itself. A call made while
            // enableWizardButtons has the button switched off does nothing.
            if (button_InstallWizard_IntegrationTests.Enabled)
            {
                // Pause the GUI during this operation
                pausePolling = true;
                // Both flags are set before enableWizardButtons calls DoEvents, so any handler
                // that runs during that call already sees them set.
                no_GetFields = true;
                enableWizardButtons(false);

                try
                {
                    if (myIntegrationTestsForm == null)
                    {
                        ElroNia.tsLog(1, "Install Wizard-->Integration Tests");

                        pausePolling = true;
                        no_GetFields = true;

                        myIntegrationTestsForm = new IntegrationTestsForm(touchController);
                        // Chooses the display that MultiDisplaySetup maps to this controller's
                        // DeviceDetails, then hands it to the form before the form is shown.
                        Screen currentScreen = MultiDisplaySetup.GetScreenForCalibration(touchController.DeviceDetails);
                        myIntegrationTestsForm.setScreen(currentScreen);

                        myIntegrationTestsForm.ShowDialog(this);              // The IntegrationTests form will automatically close when the process is complete

                        // The form is disposed and the field is cleared so that the next click
                        // builds a fresh form and the null check passes again.
                        myIntegrationTestsForm.Dispose();
                        myIntegrationTestsForm = null;

                        // Polling and field reads start again only after the modal form has
                        // closed.
                        pausePolling = false;
                        no_GetFields = false;
                    }

                    // Runs on every path through the try that does not throw, including when a
                    // form was already held.
                    enableWizardButtons(true);
                }
                catch (Exception ex)
                {
                    // Exceptions from creating, showing or disposing the form all end up here,
                    // with the IT_Exception exit type.
                    closeMe(ExitType.IT_Exception, ex.Message);
                }
            }
        }

        /// <summary>
        /// Shows a warning that explains the five-target procedure and lets the user cancel, then
        /// runs BasicSetupForm modally. The buttons are disabled before the message box, so they
        /// stay off while the user reads it. Exceptions go to closeMe with ExitType.BS_Exception.
        /// </summary>
        public void button_InstallWizard_BasicSetup_Click(object sender, EventArgs e)
        {
            if (button_InstallWizard_BasicSetup.Enabled)
            {
                // Pause the GUI during this operation
                enableWizardButtons(false);

                try
                {
                    string message = 
                        "This process will instruct you to touch a set of 5 targets at various locations on the sensor.\n\n" +
                        "At any point the ‘ESC’ key will exit the process.\n\n" +
                        "There are times in the process when no fingers should be in contact with the sensor, these instructions are indicated with RED text.\n\n" +
                        "When you are instructed to touch the sensor, initially place a single finger on the sensor in the centre of target 1 displayed on the screen.  " +
                        "For the remaining 4 targets slide your finger along the displayed arrows on the screen towards the numbered target and hold on the target until instructed to release the touch from the screen.\n\n";

                    // Adds one sentence that depends on the controller type. ZXY100 mentions touch
                    // sensitivity and orientation, while ZXY150, ZXY200, ZXY300 and ZXY500 also
                    // mention palm rejection. Any other type, ZXY110 for instance, gets no extra
                    // sentence.
                    switch (touchController.touchControllerType)
                    {
                        case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100:
                            message += "On exit, the touch sensitivity and sensor orientation should be correct.\n\n";
                            break;
                        case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY150:
                        case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY200:
                        case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY300:
                        case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY500:
                            message += "On exit, the touch sensitivity, palm rejection sensitivity and sensor orientation should be correct.\n\n";
                            break;
                    }

                    message += "All current settings will be lost during this process.";

                    // The initial OK is always overwritten by the MessageBox.Show result. A Cancel
                    // skips the setup form but still reaches enableWizardButtons(true) below.
                    DialogResult _result = DialogResult.OK;

                    _result = MessageBox.Show(message, "Basic Setup", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

                    // touchController is read again after the blocking message box. If it is null,
                    // the method returns before any setup form is created and before the buttons
                    // are re-enabled.
                    if (touchController == null)
                    {
                        return;
                    }

                    if (_result == DialogResult.OK)
                    {
                        if (myBasicSetupForm == null)
                        {
                            ElroNia.tsLog(1, "Install Wizard-->Basic Setup");

                            // Polling is paused only once the user has confirmed, so cancelling
                            // never touches the flags.
                            pausePolling = true;
                            no_GetFields = true;

                            myBasicSetupForm = new BasicSetupForm(touchController);
                            Screen currentScreen = MultiDisplaySetup.GetScreenForCalibration(touchController.DeviceDetails);
                            myBasicSetupForm.setScreen(currentScreen);

                            myBasicSetupForm.ShowDialog(this);              // The BasicSetup form will automatically close when the process is complete

                            myBasicSetupForm.Dispose();
                            myBasicSetupForm = null;

                            if (touchController != null)        // Check the user hasn't clicked the exit button
                            {
                                GetFields();                    // Read the updated status report

                                // Waits 300 ms on the UI thread after the status read, before the
                                // polling flags are cleared.
                                Thread.Sleep(300);
                            }

                            pausePolling = false;
                            no_GetFields = false;
                        }
                    }

                    // Reached after OK or Cancel, and also when a setup form was already held.
                    enableWizardButtons(true);
                }
                catch (Exception ex)
                {
                    // Any exception in the message building, the dialog or the status read ends
                    // here with the BS_Exception exit type.
                    closeMe(ExitType.BS_Exception, ex.Message);
                }
            }
        }

        /// <summary>
        /// Logs the action, pauses polling and field reads, and runs controllerCalibration(false)
        /// between disabling and re-enabling the buttons. There is no try/catch here, and this
        /// method does not clear pausePolling or no_GetFields after the calibration returns.
        /// </summary>
        private void button_InstallWizard_Calibrate_Click(object sender, EventArgs e)
        {
            if (button_InstallWizard_Calibrate.Enabled)
            {
                ElroNia.tsLog(1, "Install Wizard-->Calibrate");

                // Pause the GUI during this operation
                pausePolling = true;
                no_GetFields = true;

                enableWizardButtons(false);

                controllerCalibration(false);

                enableWizardButtons(true);
            }
        }

        /// <summary>
        /// Launches TouchTest.exe as a separate process, passes the number of touches to test as
        /// its only argument, and blocks until the process exits. Exceptions go to closeMe with
        /// ExitType.TT_Exception.
        /// </summary>
        private void button_InstallWizard_TouchTest_Click(object sender, EventArgs e)
        {
            if (button_InstallWizard_TouchTest.Enabled)
            {
                ElroNia.tsLog(1, "Install Wizard-->Touch Test");

                enableWizardButtons(false);

                try
                {
                    // Stays empty when the controller reports no number-of-touches parameter. In
                    // that case the program is started with an empty argument string.
                    string TouchesForTest = "";
                    if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100)
                    {
                        // For ZXY100 - the device mode is the same as the setting for the Touch Test application
                        if (touchController.zxy100.advancedSettingsReport.DeviceMode == Bratetor.SolriTro.TouchController.DeviceMode.MULTI_TOUCH)
                        {
                            TouchesForTest = "2";       // e.g. for a two-touch test, if it's equal to 1 then only display a one-touch test
                        }
                        else
                        {
                            TouchesForTest = "1";
                        }
                    }
                    else
                    {
                        // For every type except ZXY100, the argument is the NUMBER_OF_TOUCHES
                        // config value turned into text. For example, a value of 10 is passed as
                        // "10". ToUpper leaves digits unchanged.
                        Bratetor.SolriTro.TouchController.ConfigParam numberOfTouches_configParam = touchController.GetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_NUMBER_OF_TOUCHES);
                        if (numberOfTouches_configParam != null)
                        {
                            TouchesForTest = numberOfTouches_configParam.Value.ToString().ToUpper();
                        }
                    }

                    // This is a relative file name, so File.Exists checks it against the current
                    // working directory, not necessarily the folder of this program.
                    string procexe = "TouchTest.exe";
                    if (File.Exists(procexe))
                    {
                        ElroNia.tsLog(1, "Touch Test");
                        UseWaitCursor = true;
                        touchTestProcess = Process.Start(procexe, TouchesForTest);
                        // The LED update timer is stopped while the external program runs, and
                        // enableUpdateLEDSTimer restarts it after exit. WaitForExit blocks the UI
                        // thread, so this form neither repaints nor responds until TouchTest.exe
                        // closes.
                        timer_updateLEDs.Enabled = false;
                        touchTestProcess.WaitForExit();
                        UseWaitCursor = false;

                        // Only ZXY100 re-reads its system report after the test program exits.
                        if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100)
                        {
                            updateSystemReport();
                        }

                        enableUpdateLEDSTimer();
                    }
                    else
                    {
                        // When the file is missing, a warning is shown and no process is started.
                        // The buttons are still re-enabled below.
                        MessageBox.Show(String.Format("Executable for Touch Test application \"{0}\" could not be found.", procexe),
                            "Missing file", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    enableWizardButtons(true);
                }
                catch (Exception ex)
                {
                    closeMe(ExitType.TT_Exception, ex.Message);
                }
            }
        }

        /// <summary>
        /// Builds the palm-rejection suggestion text. It starts from a common sentence, then each
        /// type appends the settings it covers and a table. ZXY100, or any type without a case,
        /// shows only that sentence followed by the note.
        /// </summary>
        private void button_SuggestedSettings_Palm_Click(object sender, EventArgs e)
        {
            string message = "The table below provides suggested settings for the Palm Rejection Threshold based on the glass sensor size";
            Bratetor.SolriTro.TouchController.ConfigParam configParam;
            UInt16 value = 0;

            // ZXY110 and ZXY500 pick their table by the total of X and Y wires. For example, 16 X
            // plus 16 Y wires gives 32, which selects the 7"/17" table for ZXY110. A total with no
            // case adds no table.
            int numberOfXWires = touchController.NumberOfWiresX;
            int numberOfYWires = touchController.NumberOfWiresY;
            int numberOfWires = numberOfXWires + numberOfYWires;

            switch (touchController.touchControllerType)
            {
                // ZXY110 shows palm threshold values against glass thickness, paired with the
                // coarse sensitivity to use, so "and the Coarse Sensitivity" is added to the
                // opening sentence.
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:
                    message += " and the Coarse Sensitivity\n\n";
                    switch (numberOfWires)
                    {
                        case 32:
                            message += "Glass\t\tCoarse Sensitivity\t7\"\t17\"\n" +
                                       "thickness\n\n" +
                                       " 4mm\t\t\t2\t 70\t 50\n\n" +
                                       " 8mm\t\t\t4\t 50\t 65\n";
                            break;

                        case 64:
                            message += "Glass\t\tCoarse Sensitivity\t22\"\t32\"\t42\"\n" +
                                       "thickness\n\n" +
                                       " 4mm\t\t\t2\t 40\t 40\t 35\n\n" +
                                       " 8mm\t\t\t4\t 40\t 45\t 45\n";
                            break;
                    }
                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY150:

                    // ZXY150 puts the controller's current touch threshold and palm reject flood
                    // radius into the text, so the user can find the matching row.
                    configParam = touchController.GetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_TOUCH_THRESHOLD);
                    value = configParam.Value;
                    message += ", the Touch Threshold (" + value.ToString() + ")";

                    configParam = touchController.GetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_PALM_RES);
                    message += " and the Palm Reject Flood Radius (";
                    value = configParam.Value;
                    message += value.ToString() + ")\n\n";

                        // The table is chosen by the flood radius value just read: 0 or 1 each
                        // select a table, and any other value adds none. Rows are touch-threshold
                        // ranges and columns are sensor sizes. The two tables agree up to 12" and
                        // differ from 15" upward.
                        value = configParam.Value;
                        switch (value)
                        {
                            case 0:
                                message += "Touch  \t7\"\t10\"\t12\"\t15\"\t19\"\t22\"\nThreshold\n50-75  \tOFF\tOFF\tOFF\tOFF\tOFF\tOFF\n75-100 \t300\t290\t280\tOFF\tOFF\tOFF\n100-125\t270\t220\t200\t225\t150\t150\n125-150\t240\t200\t180\t200\t150\t150\n150-200\t210\t180\t170\t175\t125\t125\n200-250\t180\t170\t160\t125\t75\t75\n250-300\t170\t160\t150\t85\t50\t50\n";
                                break;
                            case 1:
                                message += "Touch  \t7\"\t10\"\t12\"\t15\"\t19\"\t22\"\nThreshold\n50-75  \tOFF\tOFF\tOFF\tOFF\tOFF\tOFF\n75-100 \t300\t290\t280\tOFF\tOFF\tOFF\n100-125\t270\t220\t200\t325\t325\t325\n125-150\t240\t200\t180\t285\t250\t250\n150-200\t210\t180\t170\t250\t200\t200\n200-250\t180\t170\t160\t235\t200\t200\n250-300\t170\t160\t150\t210\t200\t200\n";
                                break;
                        }
                    break;

                // ZXY200 and ZXY300 each show the current touch threshold and one fixed table by
                // sensor size. Their tables do not depend on the wire count.
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY200:

                    configParam = touchController.GetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_TOUCH_THRESHOLD);
                    value = configParam.Value;
                    message += " and the Touch Threshold (" + value.ToString() + ")\n\n";

                    message += "Touch\t\t 22\"\t 32\"\t 46\"\t 55\"\nThreshold\n50-75  \t\t 375 \t 315 \t 225 \t 200\n75-100 \t\t 285 \t 280 \t 210 \t 160\n100-125\t\t 255 \t 245 \t 185 \t 150\n125-150\t\t 205 \t 225 \t 155 \t 120\n150-200\t\t 180 \t 190 \t 150 \t 100\n200-250\t\t 135 \t 155 \t 130 \t 90\n250-300\t\t 130 \t 125 \t 125 \t 85\n";
                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY300:

                    configParam = touchController.GetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_TOUCH_THRESHOLD);
                    value = configParam.Value;
                    message += " and the Touch Threshold (" + value.ToString() + ")\n\n";

                    message += "Touch\t\t 55\"\t 65\"\t 72\"\t 84\"\nThreshold\n50-75  \t\t 450 \t 315 \t 300 \t 240\n75-100 \t\t 410 \t 280 \t 240 \t 195\n100-125\t\t 310 \t 245 \t 210 \t 180\n125-150\t\t 280 \t 225 \t 155 \t 155\n150-200\t\t 220 \t 190 \t 145 \t 145\n200-250\t\t 180 \t 155 \t 105 \t 105\n250-300\t\t 145 \t 125 \t 95 \t 90\n";
                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY500:

                    configParam = touchController.GetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_TOUCH_THRESHOLD);
                    value = configParam.Value;
                    message += " and the Touch Threshold (" + value.ToString() + ")\n\n";

                    // ZXY500 has a table for 64, 128 and 256 wire totals, each covering its own
                    // set of sensor sizes. These tables add a 300-400 threshold row that the other
                    // types lack.
                    switch (numberOfWires)
                    {
                        case 64:
                            message += "Touch\t\t 10\"\t 15\"\t 22\"\t \nThreshold\n50-75  \t\t 325 \t 250 \t 225 \n75-100 \t\t 250 \t 175 \t 175 \n100-125\t\t 250 \t 150 \t 150 \n125-150\t\t 225 \t 125 \t 125 \n150-200\t\t 125 \t 100 \t  75 \n200-250\t\t 125 \t  75 \t  50 \n250-300\t\t 100 \t  50 \t  25 \n300-400\t\t 100 \t  50 \t  25 \n";
                            break;

                        case 128:
                            message += "Touch\t\t 22\"\t 32\"\t 55\"\nThreshold\n50-75  \t\t 400 \t 300 \t 150 \n75-100 \t\t 350 \t 275 \t 125 \n100-125\t\t 250 \t 200 \t 125 \n125-150\t\t 175 \t 150 \t  75 \n150-200\t\t 175 \t 125 \t  75 \n200-250\t\t 150 \t 100 \t  50 \n250-300\t\t 125 \t  75 \t  25 \n300-400\t\t 125 \t  75 \t  25 \n";
                            break;

                        case 256:
                            message += "Touch\t\t 55\"\t 72\"\t 84\"\nThreshold\n50-75  \t\t 250 \t 200 \t 125 \n75-100 \t\t 150 \t 150 \t 125 \n100-125\t\t 150 \t 125 \t 100 \n125-150\t\t 150 \t 125 \t 100 \n150-200\t\t 125 \t 100 \t  75 \n200-250\t\t  75 \t  75 \t  50 \n250-300\t\t  50 \t  50 \t  25 \n300-400\t\t  50 \t  50 \t  25 \n";
                            break;
                    }
                    break;


            }

            // The guide note is added for every type. The extra hint about setting the palm
            // threshold to 0 above 10 touches is added only for ZXY150, ZXY200, ZXY300 and ZXY500.
            message += "\nNOTE:";
            message += "\nThese values are only a guide and may need to be optimised for your system.";
            if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY150 ||
                touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY200 ||
                touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY300 ||
                touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY500)
            {
                message += "\nIf the number of touches has been set to more than 10 we suggest that the Palm Rejection Threshold is 0.";
            }
            MessageBox.Show(message, "Suggested Settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Builds the threshold suggestion text from scratch for each type. A type without a case
        /// leaves the message empty, so only the note is shown.
        /// </summary>
        private void button_SuggestedSettings_Threshold_Click(object sender, EventArgs e)
        {
            string message = "";

            int numberOfXWires = touchController.NumberOfWiresX;
            int numberOfYWires = touchController.NumberOfWiresY;
            int numberOfWires = numberOfXWires + numberOfYWires;

            switch (touchController.touchControllerType)
            {
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100:
                    message = "The table below provides suggested settings for Coarse Sensitivity and Activation Threshold based on the glass sensor size and thickness";

                    message += "\n\nCoarse Sensitivity\n";
                    // ZXY100 coarse sensitivity rows cover 4, 8 and 12 mm glass, with columns for
                    // sizes that depend on the 32, 64 or 128 wire total.
                    switch (numberOfWires)
                    {
                        case 32:
                            message += "\t    \t 7\"\t17\"\n\n" +
                                       "\t 4mm\t 2\t 2\n" +
                                       "\t 8mm\t 2\t 2\n" +
                                       "\t12mm\t 3\t 3\n\n";
                            break;

                        case 64:
                            message += "\t    \t 22\"\t32\"\t42\"\n\n" +
                                       "\t 4mm\t 2\t 2\t 2\t\n" +
                                       "\t 8mm\t 3\t 3\t 3\t\n" +
                                       "\t12mm\t 3\t 3\t 3\t\n\n";
                            break;

                        case 128:
                            message += "\t    \t 42\"\t55\"\n\n" +
                                       "\t 4mm\t 2\t 2\n" +
                                       "\t 8mm\t 3\t 3\n" +
                                       "\t12mm\t 3\t 3\n\n";
                            break;

                    }

                    // The activation heading is added only for the totals that have an activation
                    // table. Any other total therefore gets no heading with nothing under it.
                    if (numberOfWires == 32 || numberOfWires == 64 || numberOfWires == 128)
                    {
                        message += "\nActivation Threshold\n";
                    }
                    switch (numberOfWires)
                    {
                        case 32:
                            message += "\t    \t 7\"\t17\"\n\n" +
                                       "\t 4mm\t26\t26\n" +
                                       "\t 8mm\t17\t18\n" +
                                       "\t12mm\t25\t30\n";
                            break;

                        case 64:
                            message += "\t    \t 22\"\t32\"\t42\"\n\n" +
                                       "\t 4mm\t 22\t 23\t 22\n" +
                                       "\t 8mm\t 35\t 35\t 33\n" +
                                       "\t12mm\t 27\t 29\t 30\n";
                            break;

                        case 128:
                            message += "\t    \t 42\"\t 55\"\n\n" +
                                       "\t 4mm\t 18\t 18\n" +
                                       "\t 8mm\t 23\t 27\n" +
                                       "\t12mm\t 18\t 24\n";
                            break;
                    }
                    break;

                // ZXY110 shows coarse sensitivity and paired values written as
                // activation/deactivation. For example, 21/15 for 4 mm glass at 7" means
                // activation 21 and deactivation 15. Only the 32 and 64 wire totals have tables.
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:
                    message = "The table below provides suggested settings for Coarse Sensitivity, Activation Threshold and Deactivation Threshold based on the glass sensor size and thickness";

                    message += "\n\nCoarse Sensitivity\n";
                    switch (numberOfWires)
                    {
                        case 32:
                            message += "\t    \t 7\"\t17\"\n\n" +
                                       "\t 4mm\t 2\t 2\n" +
                                       "\t 8mm\t 4\t 4\n";
                            break;
                        case 64:
                            message += "\t    \t 22\"\t32\"\t42\"\n\n" +
                                       "\t 4mm\t 2\t 2\t 2\t\n" +
                                       "\t 8mm\t 4\t 4\t 4\t\n";
                            break;
                    }

                    if (numberOfWires == 32 || numberOfWires == 64)
                    {
                        message += "\n\nActivation Threshold/Deactivation Threshold\n";
                    }
                    switch (numberOfWires)
                    {
                        case 32:
                            message += "\t    \t 7\"\t17\"\n\n" +
                                       "\t 4mm\t21/15\t21/15\n" +
                                       "\t 8mm\t21/15\t27/20\n";
                            break;
                        case 64:
                            message += "\t    \t 22\"\t32\"\t42\"\n\n" +
                                       "\t 4mm\t 21/15\t 21/15\t 21/13\n" +
                                       "\t 8mm\t 18/13\t 26/20\t 25/18\n";
                            break;
                    }
                    break;

                // ZXY150, ZXY200 and ZXY300 each use one fixed table of touch thresholds by glass
                // thickness and sensor size, whatever the wire count.
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY150:
                    message = "The table below provides suggested settings for Touch Threshold based on the glass sensor size and thickness" +
                        "\n\n    \t 7\" \t 10\" \t 12\" \t 15\" \t 19\" \t 21\" \n\n" +
                        " 3mm\t 200 \t 200  \t 200  \t 200  \t 200  \t 200\n" +
                        " 6mm\t 180 \t 180  \t 180  \t 180  \t 180  \t 180\n" +
                        " 9mm\t 100 \t 100  \t 100  \t 100  \t 120  \t 120\n";
                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY200:
                    message = "The table below provides suggested settings for Touch Threshold based on the glass sensor size and thickness" +
                        "\n\n    \t 22\"\t 32\"\t 46\"\t 55\" \n\n" +
                        " 4mm\t 225 \t 200 \t 200 \t 160\n" +
                        " 8mm\t 100 \t 125 \t 125 \t 90\n";
                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY300:
                    message = "The table below provides suggested settings for Touch Threshold based on the glass sensor size and thickness" +
                        "\n\n    \t 55\"\t 65\"\t 72\"\t 84\" \n\n" +
                        " 4mm\t 225 \t 200 \t 200 \t 140\n" +
                        " 8mm\t 140 \t 125 \t 120 \t 100\n";
                    break;

                // ZXY500 chooses its table by the 64, 128 or 256 wire total. With 256 wires, 3 mm
                // glass is listed as N/A at 72" and 84". Other totals leave only the opening
                // sentence.
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY500:
                    message = "The table below provides suggested settings for Touch Threshold based on the glass sensor size and thickness\n\n";

                    switch (numberOfWires)
                    {
                        case 64:
                            message += "\nActivation Threshold\n" +
                                       "\t     \t  10\" \t15\" \t22\"\n\n" +
                                       "\t 3mm \t 325 \t 275 \t 225\n" +
                                       "\t 6mm \t 150 \t 150 \t 125\n" +
                                       "\t 9mm \t 100 \t 100 \t 100\n";
                            break;

                        case 128:
                            message += "\nActivation Threshold\n" +
                                       "\t     \t 22\" \t32\" \t55\"\n\n" +
                                       "\t 3mm \t 300 \t 275 \t 200\n" +
                                       "\t 6mm \t 125 \t 150 \t 150\n" +
                                       "\t 9mm \t  75 \t  75 \t 100\n";
                            break;

                        case 256:
                            message += "\nActivation Threshold\n" +
                                       "\t     \t  55\" \t 72\" \t 84\"\n\n" +
                                       "\t 3mm \t 325   \t N/A  \t N/A\n" +
                                       "\t 6mm \t 150   \t 150  \t 150\n" +
                                       "\t 9mm \t 100   \t 100  \t 100\n";
                            break;
                    }


                    break;

            }

            message += "\nNOTE:";
            message += "\nThese values are only a guide and may need to be optimised for your system";
            MessageBox.Show(message, "Suggested Settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Opens the large raw data view for the connected controller. It turns the LEDs off,
        /// pauses polling and field reads, disables its own button, and shows LargeRawDataForm
        /// modally. After the form closes, it switches raw data mode off and resumes polling.
        /// </summary>
        public void button_TestSensor_Click(object sender, EventArgs e)
        {
            ElroNia.tsLog(1, "Manual Setup-->Test Sensor");

            // Always turn off the LEDs because the Raw Data form uses the cached status report
            turnOffLEDs();

            pausePolling = true;        // Don't read any status reports when the LargeRawData form is running
            no_GetFields = true;

            // Uses the screen that shows this main form, not the calibration screen that the
            // wizard forms use.
            Screen myScreen = Screen.FromControl(this);

            button_TestSensor.Enabled = false;

            switch (touchController.touchControllerType)
            {
                // ZXY100 and ZXY110 are given all three orientation flags as false. The later
                // types take invert X, invert Y and swap XY from the form's checkboxes.
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100:
                    myLargeRawDataForm = new LargeRawDataForm(touchController, false, false, false);
                    myLargeRawDataForm.setScreen(myScreen);
                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:
                    myLargeRawDataForm = new LargeRawDataForm(touchController, false, false, false);
                    myLargeRawDataForm.setScreen(myScreen);
                    break;

                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY150:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY200:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY300:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY500:
                    myLargeRawDataForm = new LargeRawDataForm(touchController, checkBox_InvertXAxis.Checked, checkBox_InvertYAxis.Checked, checkBox_SwapXY.Checked);
                    myLargeRawDataForm.setScreen(myScreen);
                    break;
            }

            // The dialog is shown only when the field holds a form. Flags and the button are reset
            // below either way.
            if (myLargeRawDataForm != null)
            {
                myLargeRawDataForm.ShowDialog(this);

                myLargeRawDataForm.Dispose();
                myLargeRawDataForm = null;

                if (touchController != null)
                {
                    // Raw data mode is switched off only if the controller still exists after the
                    // dialog closes.
                    touchController.SetRawDataMode(false);
                }
            }

            pausePolling = false;
            no_GetFields = false;

            button_TestSensor.Enabled = true;
        }

        /// <summary>
        /// Each arrow button steps the slider by one, staying within Minimum and Maximum. At a
        /// limit, the unchanged value is still relabelled and written to the controller.
        /// </summary>
        private void button_Decrease_NumberOfTouches_Click(object sender, EventArgs e)
        {
            if (trackBar_NumberOfTouches.Value > trackBar_NumberOfTouches.Minimum)
            {
                trackBar_NumberOfTouches.Value--;
            }
            UpdateGraphics_NumberOfTouches();
            UpdateController_NumberOfTouches();
        }

        private void button_Increase_NumberOfTouches_Click(object sender, EventArgs e)
        {
            if (trackBar_NumberOfTouches.Value < trackBar_NumberOfTouches.Maximum)
            {
                trackBar_NumberOfTouches.Value++;
            }
            UpdateGraphics_NumberOfTouches();
            UpdateController_NumberOfTouches();
        }

        /// <summary>
        /// Scroll only updates the label, so dragging does not write each step to the controller.
        /// The value is sent once, on MouseUp.
        /// </summary>
        private void trackBar_NumberOfTouches_Scroll(object sender, EventArgs e)
        {
            UpdateGraphics_NumberOfTouches();
        }

        private void trackBar_NumberOfTouches_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateGraphics_NumberOfTouches();
            UpdateController_NumberOfTouches();
        }


        /// <summary>
        /// While the slider is disabled, the label reads 1 in grey, whatever value the slider
        /// holds.
        /// </summary>
        private void UpdateGraphics_NumberOfTouches()
        {
            if (trackBar_NumberOfTouches.Enabled)
            {
                label_NumberOfTouches.Text = "Number of Touches: " + trackBar_NumberOfTouches.Value.ToString();
                label_NumberOfTouches.ForeColor = Color.Green;
            }
            else
            {
                label_NumberOfTouches.Text = "Number of Touches: 1";
                label_NumberOfTouches.ForeColor = Color.Gray;
            }
            label_NumberOfTouches.Refresh();
        }

        /// <summary>
        /// Writes only while the slider is enabled. ZXY100 maps the slider value to a device mode:
        /// 1 gives 1, 2 gives 2, and any other value gives 0. For example, a slider value of 5
        /// sends mode 0. ZXY110 writes the slider value to CONFIG_PARAM_MODE, and the later types
        /// write it to CONFIG_PARAM_NUMBER_OF_TOUCHES.
        /// </summary>
        private void UpdateController_NumberOfTouches()
        {
            if (trackBar_NumberOfTouches.Enabled)
            {
                switch (touchController.touchControllerType)
                {
                    case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100:

                        UInt16 mode = 255;

                        if (trackBar_NumberOfTouches.Value == 1)
                        {
                            mode = 1;
                        }
                        else if (trackBar_NumberOfTouches.Value == 2)
                        {
                            mode = 2;
                        }
                        else
                        {
                            mode = 0;
                        }


                        if (mode != 255)
                        {
                            touchController.zxy100.SetDeviceMode((Bratetor.SolriTro.TouchController.DeviceMode)mode);
                        }
                        break;


                    case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:
                        touchController.SetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_MODE, (UInt16)trackBar_NumberOfTouches.Value);
                        break;


                    case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY150:
                    case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY200:
                    case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY300:
                    case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY500:
                        touchController.SetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_NUMBER_OF_TOUCHES, (UInt16)trackBar_NumberOfTouches.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// The label shows this slider's value under the text "Coarse Sensitivity".
        /// </summary>
        private void UpdateGraphics_GlassThickness()
        {
                label_GlassThickness.Text = "Coarse Sensitivity: " + trackBar_GlassThickness.Value.ToString();
        }

        /// <summary>
        /// Only ZXY100, through SetGlassThickness, and ZXY110, through the GLASS_THICKNESS config
        /// parameter, are written. For other types nothing is sent. The value is cast to Byte.
        /// </summary>
        private void UpdateController_GlassThickness()
        {
                switch (touchController.touchControllerType)
                {
                    case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100:
                        touchController.zxy100.SetGlassThickness((Byte)trackBar_GlassThickness.Value);
                        break;

                    case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:
                        touchController.SetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_GLASS_THICKNESS, (Byte)trackBar_GlassThickness.Value);
                        break;
                }
        }

        /// <summary>
        /// As with number of touches, scrolling only relabels. The controller is written on MouseUp
        /// or by the arrow buttons.
        /// </summary>
        private void trackBar_GlassThickness_Scroll(object sender, EventArgs e)
        {
            UpdateGraphics_GlassThickness();
        }

        private void trackBar_GlassThickness_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateGraphics_GlassThickness();
            UpdateController_GlassThickness();
        }


        private void button_Increase_GlassThickness_Click(object sender, EventArgs e)
        {
            if (trackBar_GlassThickness.Value < trackBar_GlassThickness.Maximum)
            {
                trackBar_GlassThickness.Value++;
            }
            UpdateGraphics_GlassThickness();
            UpdateController_GlassThickness();
        }

        private void button_Decrease_GlassThickness_Click(object sender, EventArgs e)
        {
            if (trackBar_GlassThickness.Value > trackBar_GlassThickness.Minimum)
            {
                trackBar_GlassThickness.Value--;
            }
            UpdateGraphics_GlassThickness();
            UpdateController_GlassThickness();
        }

        /// <summary>
        /// For ZXY100 and ZXY110, the upper slider is labelled Activation Threshold and the lower
        /// slider is pulled down so it never exceeds it. For example, upper 20 with lower 25 sets
        /// lower to 20. The later types have a single Touch Threshold label and no lower slider
        /// logic.
        /// </summary>
        private void UpdateGraphics_TouchThreshold()
        {
            switch (touchController.touchControllerType)
            {
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:
                    label_TouchThreshold.Text = "Activation Threshold: " + trackBar_TouchThreshold.Value.ToString();
                    if (trackBar_LowerTouchThreshold.Value > trackBar_TouchThreshold.Value)
                    {
                        trackBar_LowerTouchThreshold.Value = trackBar_TouchThreshold.Value;
                        // The lower label is refreshed after the pull-down.
                        // UpdateGraphics_LowerTouchThreshold also raises both sliders to at least
                        // 10.
                        UpdateGraphics_LowerTouchThreshold();
                    }
                    break;


                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY150:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY200:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY300:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY500:
                    label_TouchThreshold.Text = "Touch Threshold: " + trackBar_TouchThreshold.Value.ToString();
                    break;
             }

             trackBar_TouchThreshold.Invalidate();
        }

        /// <summary>
        /// Tidies the slider values and then writes them to the controller. lowerValue is captured
        /// before any clamping, so the checks below compare the old lower value against the
        /// adjusted upper slider. The final values are read back from the sliders before they are
        /// written.
        /// </summary>
        private void UpdateController_TouchThreshold()
        {
            UInt16 lowerValue = (UInt16)trackBar_LowerTouchThreshold.Value;
            UInt16 upperValue = (UInt16)trackBar_TouchThreshold.Value;

            switch (touchController.touchControllerType)
            {
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:

                    // Worked example for ZXY100 and ZXY110: upper 5 and lower 7. Upper is raised
                    // to 10. Then 7 is not above 10, and 7 is below 10, so lower also becomes 10,
                    // and 10/10 is sent.
                    if (upperValue < 10)
                    {
                        trackBar_TouchThreshold.Value = 10;
                    }

                    if (lowerValue > trackBar_TouchThreshold.Value)
                    {
                        trackBar_LowerTouchThreshold.Value = trackBar_TouchThreshold.Value;
                        UpdateGraphics_LowerTouchThreshold();
                    }

                    if (lowerValue < 10)
                    {
                        trackBar_LowerTouchThreshold.Value = 10;
                    }

                    lowerValue = (UInt16)trackBar_LowerTouchThreshold.Value;
                    upperValue = (UInt16)trackBar_TouchThreshold.Value;
                    
                    switch (touchController.touchControllerType)
                    {
                        case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100:
                            touchController.zxy100.SetTouchThresholds((Byte)lowerValue, (Byte)upperValue);
                            break;

                        case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY110:

                            // The write order keeps lower at or below upper after each single
                            // write. Suppose the controller has upper 20 and lower 15. New values
                            // 30/25 write upper 30 first, because 25 is above 20. New values 18/12
                            // write lower 12 first, then upper 18.
                            if (lowerValue > touchController.UpperThreshold)
                            {
                                touchController.SetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_UPPER_THRESHOLD, upperValue);
                                touchController.SetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_LOWER_THRESHOLD, lowerValue);
                            }
                            else
                            {
                                touchController.SetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_LOWER_THRESHOLD, lowerValue);
                                touchController.SetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_UPPER_THRESHOLD, upperValue);
                            }
                            break;
                    }
                    break;


                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY150:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY200:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY300:
                case Bratetor.SolriTro.TouchController.TouchControllerType.ZXY500:

                    // The later types share one floor, ZXY200_SENSITIVITY_LIMIT_LOW. The slider is
                    // raised to it before the single touch threshold is written.
                    if (trackBar_TouchThreshold.Value < ZXY200_SENSITIVITY_LIMIT_LOW)
                    {
                        trackBar_TouchThreshold.Value = ZXY200_SENSITIVITY_LIMIT_LOW;
                    }

                    touchController.SetConfigParam(Bratetor.SolriTro.TouchController.CONFIG_PARAM_TOUCH_THRESHOLD, (UInt16)trackBar_TouchThreshold.Value);
                    break;
            }
        }

        private void trackBar_TouchThreshold_Scroll(object sender, EventArgs e)
        {
            UpdateGraphics_TouchThreshold();
        }

        /// <summary>
        /// MouseUp relabels and then writes, so the label matches any clamping that
        /// UpdateController_TouchThreshold applies afterwards only after the next update.
        /// </summary>
        private void trackBar_TouchThreshold_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateGraphics_TouchThreshold();
            UpdateController_TouchThreshold();
        }



        /// <summary>
        /// Steps up by one up to the slider Maximum, then relabels and writes.
        /// </summary>
        private void button_IncreaseTouchThreshold_Click(object sender, EventArgs e)
        {
            if (trackBar_TouchThreshold.Value < trackBar_TouchThreshold.Maximum)
            {
                trackBar_TouchThreshold.Value++;
            }
            UpdateGraphics_TouchThreshold();
            UpdateController_TouchThreshold();
        }

        /// <summary>
        /// Steps down to no lower than 10, not to the slider Minimum. This matches the floor that
        /// UpdateController_TouchThreshold applies for ZXY100 and ZXY110.
        /// </summary>
        private void button_DecreaseTouchThreshold_Click(object sender, EventArgs e)
        {
            if (trackBar_TouchThreshold.Value > 10)
            {
                trackBar_TouchThreshold.Value--;
            }
            UpdateGraphics_TouchThreshold();
            UpdateController_TouchThreshold();
        }

        /// <summary>
        /// Keeps the lower slider at 10 or more, and raises the upper slider when lower exceeds it.
        /// This mutual adjustment with UpdateGraphics_TouchThreshold ends after one round, because
        /// after one side is moved the two values are equal and neither check fires. For example,
        /// lower 30 with upper 25 sets upper to 30.
        /// </summary>
        private void UpdateGraphics_LowerTouchThreshold()
        {
            if (trackBar_LowerTouchThreshold.Value < 10)
            {
                trackBar_LowerTouchThreshold.Value = 10;
            }

            if (trackBar_LowerTouchThreshold.Value > trackBar_TouchThreshold.Value)
            {
                trackBar_TouchThreshold.Value = trackBar_LowerTouchThreshold.Value;
                UpdateGraphics_TouchThreshold();
            }

            // The leading & in the label text marks D as a mnemonic key, so the letter shows
            // underlined rather than an ampersand.
            label_LowerTouchThreshold.Text = "&Deactivation Threshold: " + trackBar_LowerTouchThreshold.Value.ToString();
        }
    }
}
