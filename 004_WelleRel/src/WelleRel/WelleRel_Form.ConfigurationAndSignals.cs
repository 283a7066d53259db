/*
 * Drives the form's controller-options actions: it loads and saves controller configuration files,
 * forces equalization, restores factory settings and reflects live controller status in indicator
 * labels and signal-level bars. Load, save and restore raise pausePolling and no_GetFields for
 * their duration and lower them again, so those flags are shared with the form's other
 * partial-class code. Load and save each start the operation on a LoadConfigurationFile or
 * SaveConfigurationFile object, then poll its progress every 50 ms while pumping UI messages. The
 * status readers pick a status index or field per controller type and feed the value into a
 * progress bar and label. The soft-key list relies on fixed positions, which the threshold
 * trackbar Enter handlers overwrite.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Resources;
using Bratetor.SolriTro;

namespace WelleRel
{
    public partial class WelleRel_Form : Form
    {
        #region EQUALIZE BUTTON

        /// <summary>
        /// Logs the action and passes the request straight to the controller; nothing on the form
        /// changes here.
        /// </summary>
        private void button_ForceEqualise_Click(Object sender, EventArgs e)
        {
            ElroNia.tsLog(1, "ManualSetup-->ControllerOptions-->Force Equalization");
            touchController.ForceEqualization();
        }

        #endregion EQUALIZE BUTTON

        #region LOAD AND SAVE CONFIGURATION BUTTONS

        private void button_LoadConfiguration_Click(Object sender, EventArgs e)
        {
            ElroNia.tsLog(1, "ManualSetup-->ControllerOptions-->Load Configuration");
            // Both flags stay raised from here until the end of the method or the early return
            // below. Each exit path that reaches either point lowers them again, including a
            // cancelled dialog.
            pausePolling = true;
            no_GetFields = true;

            OpenFileDialog od = new OpenFileDialog();
            od.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            // In trapped mode the dialog opens two levels above the working directory. For
            // example, a\b\c becomes a.
            if (trappedMode)
            {
                //if necessary open at App root folder
                DirectoryInfo dirInfo = Directory.GetParent(Directory.GetCurrentDirectory());
                od.InitialDirectory = dirInfo.Parent.FullName;
            }
            od.Filter = "ZYS Bratetor Settings files (*.zys)|*.zys";
            System.Windows.Forms.DialogResult dlgResult = DialogResult.None;
            dlgResult = od.ShowDialog(this);

            // The file name check and the result check together treat a closed or cancelled dialog
            // as no selection, so only the flag and button reset at the end runs.
            if ((od.FileName != null) && (od.FileName != "") && (dlgResult != DialogResult.Cancel))
            {
                // Both buttons are disabled so a second load or save cannot start while this one
                // is pumping messages in the loop below.
                button_SaveConfiguration.Enabled = false;
                button_LoadConfiguration.Enabled = false;

                LoadConfigurationFile lcf = null;
                // The loader is built only when a controller exists. Without one it stays null and
                // the branch below undoes every state change made so far before returning.
                if (touchController != null) { lcf = new LoadConfigurationFile(od.FileName, ref touchController); }
                if (lcf == null)
                {
                    od.Dispose();
                    pausePolling = false;
                    no_GetFields = false;
                    button_SaveConfiguration.Enabled = true;
                    button_LoadConfiguration.Enabled = true;
                    return;
                }
                // The file is read before fileChecks runs, because the checks work on what
                // readFile loaded.
                lcf.readFile();

                bool okToDownload = false;
                // An empty string from fileChecks means the file passed. Any other text is shown
                // to the user as the reason the download is skipped.
                string failText = lcf.fileChecks();
                if (failText == "")
                {
                    okToDownload = true;
                }
                else
                {
                    MessageBox.Show(failText, "Load Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                if (okToDownload)
                {
                    LoadSaveForm lsf = new LoadSaveForm();
                    lsf.Text = "Load Configuration";
                    lsf.label_Instruction.Text = "Loading Settings...";
                    lsf.Show();
                    // The main tabs are disabled while the download runs so the user cannot change
                    // settings that the load is writing.
                    tabControl_Main.Enabled = false;

                    lcf.loadConfiguration();
                    int prg = 0;
                    // Polls the loader until it reports 100 or the failure sentinel 255. Cancel
                    // only asks the loader to abort, and the loop keeps waiting for one of those
                    // two values. DoEvents lets the progress form repaint and register its cancel
                    // click during the 50 ms sleeps.
                    do
                    {
                        if (lsf.cancelled) { lcf.abortLoadConfiguration(); }
                        prg = lcf.getProgress();
                        // The sentinel 255 must break out before it reaches the progress bar,
                        // whose Value cannot go past Maximum (100 by default) without throwing.
                        if (prg == 255) { break; }
                        lsf.progressBar_LoadSaveConfiguration.Value = prg;

                        Application.DoEvents();
                        Thread.Sleep(50);
                    } while (prg < 100);

                    lsf.Hide();
                    lsf.Dispose();
                    // On failure the message gives the rejected parameter index and value in
                    // decimal and as two-digit hex. For example, an index of 26 appears as "26
                    // (0x1A)".
                    if (prg == 255)
                    {
                        MessageBox.Show("SelsaRex ERROR: Load of Configuration File aborted.\n"
                            + "Config Parameter index " + lcf.GetLoadFailedIndex().ToString() + " (0x" + lcf.GetLoadFailedIndex().ToString("X2")
                            + ") could not be set to the value " + lcf.GetLoadFailedValue().ToString() + " (0x" + lcf.GetLoadFailedValue().ToString("X2") + ").");
                    }

                    tabControl_Main.Enabled = true;
                }

                // This refresh runs after any accepted file name, even when the file checks
                // failed. GetFields is called here directly while both flags are still raised,
                // between a 500 ms and a 300 ms pause.
                Thread.Sleep(500);
                GetFields();
                Thread.Sleep(300);
            }
            pausePolling = false;
            no_GetFields = false;
            button_SaveConfiguration.Enabled = true;
            button_LoadConfiguration.Enabled = true;
            od.Dispose();

        }

        private void button_SaveConfiguration_Click(Object sender, EventArgs e)
        {
            ElroNia.tsLog(1, "ManualSetup-->ControllerOptions-->Save Configuration");

            SaveConfigurationFile scf = null;
            // The saver is created before the dialog so that its getFilename result can be offered
            // as the default file name.
            if (touchController != null) { scf = new SaveConfigurationFile(ref touchController); }
            if (scf == null) { return; }
            button_SaveConfiguration.Enabled = false;
            button_LoadConfiguration.Enabled = false;
            // Unlike the load handler, the null check and return come before any state change, so
            // an early exit needs no cleanup.
            pausePolling = true;
            no_GetFields = true;

            SaveFileDialog sd = new SaveFileDialog();
            sd.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            if (trappedMode)
            {
                //if necessary open at App root folder
                DirectoryInfo dirInfo = Directory.GetParent(Directory.GetCurrentDirectory());
                sd.InitialDirectory = dirInfo.Parent.FullName;
            }
            sd.Filter = "ZYS Bratetor Settings files (*.zys)|*.zys";
            sd.FileName = scf.getFilename();
            System.Windows.Forms.DialogResult dlgResult = DialogResult.None;
            dlgResult = sd.ShowDialog(this);

            if ((sd.FileName != null) && (sd.FileName != "") && (dlgResult != DialogResult.Cancel))
            {
                string newFn = sd.FileName;
                // setFilename reports whether the chosen path is usable. When it returns false
                // only the error is shown, and the reset at the end still runs.
                if (!scf.setFilename(newFn))
                {
                    MessageBox.Show("ERROR - Unable to save configuration to file '" + newFn + "'");
                }
                else
                {
                    LoadSaveForm lsf = new LoadSaveForm();
                    lsf.Text = "Save Configuration";
                    lsf.label_Instruction.Text = "Saving Settings...";
                    lsf.Show();

                    scf.saveConfiguration();
                    int prg = 0;
                    // Uses the same polling pattern as the load loop, but this loop only ends once
                    // getProgress reaches 100.
                    do
                    {
                        if (lsf.cancelled) { scf.abortSaveConfiguration(); }
                        prg = scf.getProgress();

                        lsf.progressBar_LoadSaveConfiguration.Value = prg;

                        Application.DoEvents();
                        Thread.Sleep(50);
                    } while (prg < 100);
                    // After the loop the bar is forced to 100 and "Done" is shown. The 500 ms
                    // pause keeps the finished state visible before the form is closed.
                    lsf.progressBar_LoadSaveConfiguration.Value = 100;
                    lsf.progressBar_LoadSaveConfiguration.Invalidate();
                    lsf.label_Instruction.Text = "Done";
                    Application.DoEvents();
                    Thread.Sleep(500);

                    lsf.Hide();
                    lsf.Dispose();
                }
            }

            button_SaveConfiguration.Enabled = true;
            button_LoadConfiguration.Enabled = true;
            pausePolling = false;
            no_GetFields = false;
            sd.Dispose();
        }

        #endregion LOAD AND SAVE CONFIGURATION BUTTONS

        #region LEDS

        /// <summary>
        /// Refreshes the Touch, Noise, Palm and Failsafe indicator labels from controller state.
        /// The way the state is decoded depends on the controller type.
        /// </summary>
        private void updateLEDs()
        {
            // Without a controller, or when the port is not in APP mode, every indicator is
            // switched off and no status is read.
            if ((touchController == null) || (touchController.commsPort.commsPortMode != CommsPort.CommsPortMode.APP))
            {
                turnOffLEDs();
                return;
            }
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    // ZXY100 exposes no LED word, so the indicators are built from three separate
                    // queries. The noise and equalize states are held on for several calls by
                    // noisyCountdown and equalizingCountdown.
                    bool touched = false;
                    bool noisy = false;
                    bool equalizing = false;

                    if (touchController.isTouched())
                    {
                        touched = true;
                    }

                    // A detected noise event resets the hold to 10 calls and an equalization event
                    // resets it to 5. The counters only decrease while their indicator is being
                    // shown below.
                    if (touchController.zxy100.noiseDetected())
                    {
                        noisyCountdown = 10;
                    }
                    if (noisyCountdown > 0)
                    {
                        noisy = true;
                    }

                    if (touchController.zxy100.hasEqualized())
                    {
                        equalizingCountdown = 5;
                    }
                    if (equalizingCountdown > 0)
                    {
                        equalizing = true;
                    }

                    if (touched || noisy || equalizing)
                    {
                        if (touched)
                        {
                            label_LED_Touch.Visible = true;
                            label_LED_Touch.Text = "Touch";
                        }
                        else
                        {
                            label_LED_Touch.Visible = false;
                        }

                        // The noise hold is decremented before the equalizing test. When the hold
                        // drops from 1 to 0 during an equalize hold, the same call overwrites
                        // "Noise" with "Equalizing". Noise therefore always takes priority over
                        // the equalizing text.
                        if (noisy)
                        {
                            noisyCountdown--;
                            label_LED_Noise.Visible = true;
                            label_LED_Noise.Text = "Noise";
                        }

                        // The equalizing hold only counts down while no noise hold is active. For
                        // example, with noise held at 3 and equalizing at 5, "Equalizing" first
                        // appears on the third call, and the 5 calls only start counting from
                        // then.
                        if ((noisyCountdown == 0) && equalizing)
                        {
                            equalizingCountdown--;
                            label_LED_Noise.Visible = true;
                            label_LED_Noise.Text = "Equalizing";
                        }
                    }
                    else
                    {
                        // With no touch, noise or equalize state, all indicators are cleared and
                        // the method returns.
                        turnOffLEDs();
                        return;
                    }
                    break;

                case TouchController.TouchControllerType.ZXY110:
                    // An entry that is missing or has Id 255 is treated as unavailable, and the
                    // labels keep their previous state.
                    TouchController.StatusValue statVal = touchController.GetStatusValue(0x1c);
                    if ((statVal != null) && (statVal.Id != 255))
                    {
                        // The status value packs an on bit and a 3-bit reason code for each LED,
                        // at the positions given by the LED*_ON_BIT and LED*_REASON_CODE_BIT
                        // constants.
                        int LEDstate = statVal.Value;
                        if ((LEDstate & (1 << LED1_ON_BIT)) != 0)
                        {
                            label_LED_Noise.Visible = true;
                            // For this type the reason code is read as bit flags with a fixed
                            // priority: 2, then 1, then 4. For example, code 3 has bits 1 and 2
                            // set and shows "Hopping", and code 5 shows "First Touch".
                            int reasonCode = ((LEDstate >> LED1_REASON_CODE_BIT) & 7);
                            if ((reasonCode & 2) > 0)
                            {
                                label_LED_Noise.Text = "Hopping";
                            }
                            else if ((reasonCode & 1) > 0)
                            {
                                label_LED_Noise.Text = "First Touch";
                            }
                            else if ((reasonCode & 4) > 0)
                            {
                                label_LED_Noise.Text = "Equalizing";
                            }
                            else
                            {
                                // A lit LED with no recognised reason stays visible, with blank
                                // text.
                                label_LED_Noise.Text = "     ";
                            }
                        }
                        else { label_LED_Noise.Visible = false; }

                        if ((LEDstate & (1 << LED2_ON_BIT)) != 0)
                        {
                            label_LED_Touch.Visible = true;
                            label_LED_Touch.BackColor = System.Drawing.Color.Green;
                            int reasonCode = ((LEDstate >> LED2_REASON_CODE_BIT) & 7);
                            if (reasonCode == 1)
                            {
                                label_LED_Touch.Text = "Touch";
                            }
                            else
                            {
                                label_LED_Touch.Text = "     ";
                            }
                        }
                        else { label_LED_Touch.Visible = false; }

                        if ((LEDstate & (1 << LED4_ON_BIT)) != 0)
                        {
                            label_LED_Palm.Visible = true;
                            int reasonCode = ((LEDstate >> LED4_REASON_CODE_BIT) & 7);
                            if (reasonCode == 1)
                            {
                                label_LED_Palm.Text = "Palm";
                            }
                            else
                            {
                                label_LED_Palm.Text = "    ";
                            }
                        }
                        else { label_LED_Palm.Visible = false; }
                    }
                    break;

                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    // The ZXY150, ZXY200, ZXY300 and ZXY500 types share one LED word. Unlike the
                    // ZXY110 branch, only a null entry is rejected here, and no Id check is made.
                    TouchController.StatusValue statVal2 = touchController.GetStatusValue(0xdf);
                    if (statVal2 != null)
                    {
                        int LEDstate = statVal2.Value;
                        if ((LEDstate & (1 << LED1_ON_BIT)) != 0)
                        {
                            label_LED_Noise.Visible = true;
                            // Here the reason code is compared as a whole value, not as flags. So
                            // code 3 shows "Fault" here, while ZXY110 shows "Hopping" for the same
                            // code.
                            switch ((LEDstate >> LED1_REASON_CODE_BIT) & 7)
                            {
                                case 1:
                                    label_LED_Noise.Text = "First Touch";
                                    break;

                                case 2:
                                    label_LED_Noise.Text = "Noise";
                                    break;

                                case 3:
                                    label_LED_Noise.Text = "Fault";
                                    break;

                                case 4:
                                    label_LED_Noise.Text = "Equalizing";
                                    break;

                                default:
                                    label_LED_Noise.Text = "     ";
                                    break;
                            }
                        }
                        else { label_LED_Noise.Visible = false; }

                        if ((LEDstate & (1 << LED2_ON_BIT)) != 0)
                        {
                            label_LED_Touch.Visible = true;
                            if ((((LEDstate >> LED2_REASON_CODE_BIT) & 7) == 1))
                            {
                                label_LED_Touch.Text = "Touch";
                            }
                            else
                            {
                                label_LED_Touch.Text = "     ";
                            }
                        }
                        else { label_LED_Touch.Visible = false; }

                        // The failsafe label is shown whenever LED3 is on. Its text is filled only
                        // for ZXY500 in APP mode, so other types show the label with an empty
                        // string.
                        if ((LEDstate & (1 << LED3_ON_BIT)) != 0)
                        {
                            string failSafeText = "";
                            if ((touchController.touchControllerType == TouchController.TouchControllerType.ZXY500) && (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP))
                            {
                                if (touchController.zxy500.isInFailSafe())
                                {
                                    if (touchController.zxy500.isInFailSafe_NoSensorMode())
                                    {
                                        failSafeText = "No Sensor";
                                        // inFailSafeMode makes sure the wizard buttons are
                                        // disabled and the FailSafeForm is opened only once across
                                        // repeated calls. Nothing in this method clears that flag
                                        // again.
                                        if (!inFailSafeMode)
                                        {
                                            button_InstallWizard_IntegrationTests.Enabled = false;
                                            button_InstallWizard_BasicSetup.Enabled = false;
                                            button_InstallWizard_Calibrate.Enabled = false;
                                            button_InstallWizard_TouchTest.Enabled = false;
                                            FailSafeForm fsf = new FailSafeForm();
                                            fsf.Show();
                                            inFailSafeMode = true;
                                        }
                                    }
                                    else
                                    {
                                        failSafeText = "FailSafe";
                                    }
                                }
                            }
                            label_LED_Failsafe.Text = failSafeText;
                            label_LED_Failsafe.Visible = true;
                        }
                        else
                        {
                            label_LED_Failsafe.Visible = false;
                            label_LED_Failsafe.Text = "";
                        }

                        if ((LEDstate & (1 << LED4_ON_BIT)) != 0)
                        {
                            label_LED_Palm.Visible = true;
                            if (((LEDstate >> LED4_REASON_CODE_BIT) & 7) == 1)
                            {
                                label_LED_Palm.Text = "Palm";
                            }
                            else
                            {
                                label_LED_Palm.Text = "    ";
                            }
                        }
                        else { label_LED_Palm.Visible = false; }
                    }
                    break;

                default:
                    break;
            }
        }
        #endregion LEDS

        #region GET FIELDS

        /// <summary>
        /// Reads the current signal level and shows it on the touch-threshold bar. Types with no
        /// source, including ZXY110, show 0.
        /// </summary>
        private void readCurrentSignalLevel()
        {
            if (touchController == null) { return; }
            TouchController.StatusValue statVal;

            int castValue = 0;
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    // ZXY100 takes the level from a cached field on its helper object, while the
                    // other listed types read status index 0x00.
                    castValue = touchController.zxy100.zxy100_frameMax;
                    break;
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    statVal = touchController.GetStatusValue(0x00);
                    if (statVal != null) { castValue = statVal.Value; }
                    break;
                default:
                    break;
            }

            updateSignalLevel(castValue, progressBar_SignalLevel_Threshold, label_SignalLevel_TouchThreshold);
        }

        /// <summary>
        /// Picks a type-specific status index for the pressure signal. Any type not listed, or a
        /// null entry, leaves the value at 0, and the bar and label are still updated.
        /// </summary>
        private void readPressureSignalLevel()
        {
            if (touchController == null) { return; }
            TouchController.StatusValue statVal = null;

            int castValue = 0;
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    statVal = touchController.GetStatusValue(0x22);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    statVal = touchController.GetStatusValue(0x2d);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    statVal = touchController.GetStatusValue(0x23);
                    break;
                default:
                    break;
            }

            if (statVal != null) { castValue = statVal.Value; }

            updateSignalLevel(castValue, progressBar_PressureSignal, label_PressureSignal);
        }

        /// <summary>
        /// Shows a level on the given bar and label. The bar's range grows to fit the value and
        /// never shrinks, so a single large reading stays as the new Maximum.
        /// </summary>
        private void updateSignalLevel(int signalLevel, System.Windows.Forms.ProgressBar progressBar, System.Windows.Forms.Label label)
        {
            if (signalLevel > progressBar.Maximum) { progressBar.Maximum = signalLevel; }
            if (signalLevel < progressBar.Minimum) { progressBar.Minimum = signalLevel; }

            // The bar is stepped to a neighbouring value and back so the final write differs from
            // the one before it, which forces the visual-style bar to redraw. At Maximum it cannot
            // go above, so it goes down by one instead. For example, with Maximum 100 and level
            // 100 the writes are 100, 99, 100.
            if (signalLevel < progressBar.Maximum)
            {
                progressBar.Value = signalLevel + 1;
                progressBar.Value = signalLevel;
            }
            else
            {
                progressBar.Value = signalLevel;
                progressBar.Value = signalLevel - 1;
                progressBar.Value = signalLevel;
            }

            // The trailing spaces pad the label text, so a shorter number leaves no leftover
            // characters of a longer one.
            label.Text = "Signal Level: " + signalLevel.ToString() + "    ";

            progressBar.Invalidate();
            label.Invalidate();
        }

        /// <summary>
        /// Unlike updateSignalLevel, this method clamps the reading into the palm-rejection bar's
        /// existing range and leaves the range unchanged. For example, 150 on a bar from 0 to 100
        /// shows as 100, and the label also says 100.
        /// </summary>
        private void readPalmRejectWeight()
        {
            if (touchController == null) { return; }

            TouchController.StatusValue statVal = null;
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY110:
                    statVal = touchController.GetStatusValue(0x23);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    statVal = touchController.GetStatusValue(0x01);
                    break;
                // ZXY100 has no palm-rejection source, so statVal stays null and the bar and label
                // keep their last values.
                case TouchController.TouchControllerType.ZXY100:
                    break;
                default:
                    break;
            }

            if (statVal != null)
            {
                int level = statVal.Value;
                if (level > progressBar_SignalLevel_PalmRejectionThreshold.Maximum) { level = progressBar_SignalLevel_PalmRejectionThreshold.Maximum; }
                if (level < progressBar_SignalLevel_PalmRejectionThreshold.Minimum) { level = progressBar_SignalLevel_PalmRejectionThreshold.Minimum; }

                if (level < progressBar_SignalLevel_PalmRejectionThreshold.Maximum)
                {
                    progressBar_SignalLevel_PalmRejectionThreshold.Value = level + 1;
                    progressBar_SignalLevel_PalmRejectionThreshold.Value = level;
                }
                else
                {
                    progressBar_SignalLevel_PalmRejectionThreshold.Value = level;
                    progressBar_SignalLevel_PalmRejectionThreshold.Value = level - 1;
                    progressBar_SignalLevel_PalmRejectionThreshold.Value = level;
                }
                label_SignalLevel_PalmRejection.Text = "Signal Level: " + level.ToString();
            }
        }

        /// <summary>
        /// Only ZXY110 reports a frequency. A missing or zero value leaves the status text as it
        /// was.
        /// </summary>
        private void readFrequency()
        {
            if (touchController == null) { return; }
            TouchController.StatusValue statVal;

            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY110)
            {
                int emi = 0;
                statVal = touchController.GetStatusValue(0x08);
                if (statVal != null) { emi = statVal.Value; }
                if (emi > 0)
                {
                    // The raw value is divided by 1000 and rounded to two places with
                    // decimal.Round, which rounds a midpoint to the even digit. For example, 12345
                    // becomes 12.345, which rounds to 12.34 and is shown as "12.34 MHz".
                    decimal dec = (decimal)emi;
                    dec /= 1000;
                    dec = decimal.Round(dec, 2);
                    vUpdateStatus(dec.ToString("0.00") + " MHz");
                }
            }
        }

        #endregion GET FIELDS

        #region OTHER BUTTONS

        /// <summary>
        /// Works as a one-shot timer: the first tick hides the acknowledgement label and stops the
        /// timer, so a later result has to enable it again.
        /// </summary>
        private void showCommsResultTimer_Tick(object sender, EventArgs e)
        {
            label_Ack.Visible = false;  //hide Ack
            showCommsResultTimer.Enabled = false;
        }

        /// <summary>
        /// The restore runs only after OK is pressed. The whole form is disabled and shows the wait
        /// cursor while RestoreFactorySettings runs on the UI thread, and polling and field reads
        /// are suspended until it returns.
        /// </summary>
        private void button_RestoreFactorySettings_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Restore Controller to Factory Settings?", "Factory Settings", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                ElroNia.tsLog(1, "ManualSetup-->ControllerOptions-->Restore Defaults");
                pausePolling = true;
                no_GetFields = true;
                this.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
                touchController.RestoreFactorySettings();
                this.Cursor = Cursors.Default;
                this.Enabled = true;
                no_GetFields = false;
                pausePolling = false;
            }
        }

        #endregion OTHER BUTTONS

        #region SOFT KEYS
        /// <summary>
        /// Builds the list of buttons that take part in the alternate-text display, with the normal
        /// text, alternate text and shortcut key for each. The order matters: positions 14 and 15
        /// must stay the touch-threshold "-" and "+" entries, because the threshold trackbar Enter
        /// handlers replace exactly those positions.
        /// </summary>
        private void SetupSoftKeys()
        {
            allSoftKeys = new List<SoftKey>();
            allSoftKeys.Add(new SoftKey(button_InstallWizard_IntegrationTests, "1. Integration Tests", "", Keys.None));
            allSoftKeys.Add(new SoftKey(button_InstallWizard_BasicSetup, "2. Basic Setup", "", Keys.None));
            allSoftKeys.Add(new SoftKey(button_InstallWizard_Calibrate, "3. Calibrate", "", Keys.None));
            allSoftKeys.Add(new SoftKey(button_InstallWizard_TouchTest, "4. Touch Test", "", Keys.None));

            // Multi-Touch
            allSoftKeys.Add(new SoftKey(button_Decrease_NumberOfTouches, "-", "", Keys.None));
            allSoftKeys.Add(new SoftKey(button_Increase_NumberOfTouches, "+", "", Keys.None));

            // TouchConfig
            allSoftKeys.Add(new SoftKey(button_MouseMode, "Mouse Mode", "", Keys.M));
            allSoftKeys.Add(new SoftKey(button_PointClickMode, "Point Click Mode", "", Keys.P));
            allSoftKeys.Add(new SoftKey(button_CustomOnBoardCalibration, "Custom OnBoard Calibration", "Custom &OnBoard Calibration", Keys.O));
            allSoftKeys.Add(new SoftKey(button_CustomWindowsCalibration, "Custom Windows Calibration", "Custom &Windows Calibration", Keys.W));
            allSoftKeys.Add(new SoftKey(button_RestoreFactorySettings, "Restore Factory Defaults", "", Keys.R));
            allSoftKeys.Add(new SoftKey(button_ForceEqualise, "Force Equalization", "", Keys.F));
            allSoftKeys.Add(new SoftKey(button_LoadConfiguration, "Load Configuration", "", Keys.L));
            allSoftKeys.Add(new SoftKey(button_SaveConfiguration, "Save Configuration", "", Keys.S));

            // THRESHOLDS
            allSoftKeys.Add(new SoftKey(button_Decrease_TouchThreshold, "-", "", Keys.None));
            allSoftKeys.Add(new SoftKey(button_Increase_TouchThreshold, "+", "", Keys.None));
            allSoftKeys.Add(new SoftKey(button_SuggestedSettings_TouchThreshold, "Suggested Settings", "", Keys.None));

            // PALM REJECT
            allSoftKeys.Add(new SoftKey(button_Decrease_PalmRejectionThreshold, "-", "", Keys.None));
            allSoftKeys.Add(new SoftKey(button_Increase_PalmRejectionThreshold, "+", "", Keys.None));
            allSoftKeys.Add(new SoftKey(button_SuggestedSettings_PalmRejectionThreshold, "Suggested Settings", "", Keys.None));

            // 1-Screen Setup
            allSoftKeys.Add(new SoftKey(button_WindowsDisplaySetup, "Windows Setup", "", Keys.W));

            // Multi-Screen Setup
            allSoftKeys.Add(new SoftKey(button_MultiDisplay_ManualSetup, "Manual Setup", "", Keys.M));
            allSoftKeys.Add(new SoftKey(button_MultiDisplay_Verify, "Verify", "", Keys.V));
            allSoftKeys.Add(new SoftKey(button_InvertYAxis, "Invert Y axis", "Invert &Y axis", Keys.Y));
            allSoftKeys.Add(new SoftKey(button_InvertXAxis, "Invert X axis", "Invert &X axis", Keys.X));
            allSoftKeys.Add(new SoftKey(button_SwapXY, "Swap X-Y axes", "", Keys.S));

            allSoftKeys.Add(new SoftKey(button_FirmwareUpdate_Browse, "Browse", "", Keys.B));
            allSoftKeys.Add(new SoftKey(button_TestSensor, "Test Sensor", "", Keys.T));
            allSoftKeys.Add(new SoftKey(Button_IT_Guide, "Integration Guide", "Integration &Guide", Keys.G));

            // Sets every button to its normal text and sets ShowingAltKeys to false.
            ShowHideSoftKeys(false);
        }

        #endregion SOFT KEYS

        #region THRESHOLD CONTROL SELECTION

        /// <summary>
        /// Records which threshold trackbar last had focus, and with it which "-" and "+" buttons
        /// are currently in soft-key positions 14 and 15.
        /// </summary>
        enum ThresholdControlSelection
        {
            TOUCH_THRESHOLD = 0,
            GLASS_THICKNESS,
            LOWER_TOUCH_THRESHOLD
        };

        private void trackBar_GlassThickness_Enter(object sender, EventArgs e)
        {
            thresholdControlSelection = ThresholdControlSelection.GLASS_THICKNESS;
            // Points the shared "-" and "+" soft-key positions at the glass-thickness buttons
            // while this trackbar has focus.
            allSoftKeys[14] = new SoftKey(button_Decrease_GlassThickness, "-", "", Keys.None);
            allSoftKeys[15] = new SoftKey(button_Increase_GlassThickness, "+", "", Keys.None);
        }

        private void trackBar_TouchThreshold_Enter(object sender, EventArgs e)
        {
            thresholdControlSelection = ThresholdControlSelection.TOUCH_THRESHOLD;
            allSoftKeys[14] = new SoftKey(button_Decrease_TouchThreshold, "-", "", Keys.None);
            allSoftKeys[15] = new SoftKey(button_Increase_TouchThreshold, "+", "", Keys.None);
        }

        private void trackBar_LowerTouchThreshold_Enter(object sender, EventArgs e)
        {
            thresholdControlSelection = ThresholdControlSelection.LOWER_TOUCH_THRESHOLD;
            allSoftKeys[14] = new SoftKey(button_Decrease_LowerTouchThreshold, "-", "", Keys.None);
            allSoftKeys[15] = new SoftKey(button_Increase_LowerTouchThreshold, "+", "", Keys.None);
        }

        /// <summary>
        /// With true, each enabled button gets its alternate text or, if it has none, an "&amp;" in
        /// front of its current text. In WinForms that prefix underlines the first letter as an
        /// access key, so "Verify" becomes "&amp;Verify". Disabled buttons are left as they are.
        /// With false, every button gets its normal text back whatever its enabled state.
        /// </summary>
        void ShowHideSoftKeys(bool bShowAltKeys)
        {
            foreach (SoftKey sk in allSoftKeys)
            {
                if (bShowAltKeys)
                {
                    if (sk.softKeyButton.Enabled)
                    {
                        if (sk.altText == "")
                        {
                            sk.softKeyButton.Text = "&" + sk.softKeyButton.Text;
                        }
                        else
                        {
                            sk.softKeyButton.Text = sk.altText;
                        }
                    }
                }
                else
                {
                    sk.softKeyButton.Text = sk.normalText;
                }
            }
            // The flag records which text set was last applied.
            ShowingAltKeys = bShowAltKeys;
        }

        #endregion THRESHOLD CONTROL SELECTION
    }
}
