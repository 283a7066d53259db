/*
 * Status bar control with touch, palm, noise and failsafe labels, the selected device name, a
 * status text and a short-lived result banner. The presenter drives the labels and timers through
 * the exposed properties. delegate_ACKorNAK handles each acknowledgement from the controller. It
 * shows a green or red banner and starts a 1000 ms timer whose tick calls back into the presenter.
 * It treats failures on a serial port as device removal, and after a good reply it may refresh the
 * main form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Presenters;

namespace WelleRel.Views {
    public partial class IndicatorBarView : UserControl, I_IndicatorBarView {

        #region Constructor
        public IndicatorBarView() {
            InitializeComponent();
        }
        #endregion

        #region Getter/Setter
        public IndicatorBarPresenter Presenter { get; set; }

        public Timer CommsResult_Timer {
            get {
                return this.timer_CommsResult;
            }
        }

        /// <summary>
        /// Interval is 200 ms, and this control attaches no Tick handler to it, so a caller must
        /// subscribe and enable it.
        /// </summary>
        public Timer Indicator_Timer {
            get {
                return this.timer_Indicators;
            }
        }

        public Label NoiseIndicator_Label {
            get {
                return this.label_LED_Noise;
            }
        }

        public Label TouchIndicator_Label {
            get {
                return this.label_LED_Touch;
            }
        }

        public Label PalmIndicator_Label {
            get {
                return this.label_LED_Palm;
            }
        }

        public Label FailsafeIndicator_Label {
            get {
                return this.label_LED_Failsafe;
            }
        }

        public Label Ack_Label {
            get {
                return this.label_Ack;
            }
        }

        public Label Status_Label {
            get {
                return this.label_Status;
            }
        }

        public Label SelectedDevice_Label {
            get {
                return this.label_SelectDevice;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Counts events where the transmit failed or no ACK came back.
        /// </summary>
        int nakCount = 0;

        public void delegate_ACKorNAK(object sender, AcknowledgeEventArgs e) {
            MsgCode msgCode = (MsgCode)e.msgCode;

            // The banner changes only for message codes that GetCommsResult accepts, and never
            // while polling is paused. It is hidden before its colour and text change.
            if (GlobalParameters.controller.GetCommsResult(msgCode) && !GlobalParameters.pausePolling) {
                label_Ack.Visible = false;
                label_Ack.Invalidate();

                // If repsonse - Show received message in panel
                if (e.ACK) {
                    // An ACK for either start-bootloader code leaves the banner's colour and text
                    // as the last result set them.
                    if ((msgCode != MsgCode.START_BOOTLOADER_FROM_APPLICATION) && (msgCode != MsgCode.MSGCODE_START_BOOTLOADER_FROM_APPLICATION_H7)) {
                        label_Ack.BackColor = Color.Green;
                        label_Ack.Text = "Updated Controller";
                    }
                }

                // If no response - Show received message in panel
                else {
                    label_Ack.BackColor = Color.Red;
                    label_Ack.Text = "Transmit Error";
                    // Flags comms as failed on the current controller, and is skipped when none is
                    // selected.
                    if (GlobalParameters.controller.GetTouchController() != null) {
                        GlobalParameters.controller.GetTouchController().commsOK = false;

                    }
                }
                label_Ack.BringToFront();
                label_Ack.Visible = true;
                timer_CommsResult.Enabled = true;
                label_Ack.Invalidate();
            }

            // Runs whether or not the banner was updated. A failure returns early, so GetGUIData
            // is never called for it.
            if (((e.TxFail) || (e.ACK == false))) {
                if (GlobalParameters.controller.isConnected) {
                    // Returning here also skips the nakCount increment.
                    if ((GlobalParameters.controller.GetTouchController() == null) || (GlobalParameters.controller.GetTouchController().commsPort == null))
                        return;
                    // A failure on a serial port is handled as device removal, unless GUI changes
                    // are disabled.
                    if ((GlobalParameters.controller.GetTouchController().commsPort.commsPortType == CommsPort.CommsPortType.SERIAL) && (GlobalParameters.disableChangesToGUI == false)) {
                        GlobalParameters.controller.Delegate_ApplicationDeviceRemoved(this, new EventArgs());
                    }
                }
                nakCount++;
                return;
            }

            // Reached only on a successful ACK. The main form redraws only when GetGUIData returns
            // true for this code.
            if (GlobalParameters.controller.GetGUIData(msgCode)) {
                GlobalParameters.mainForm.UpdateGUI();
            }
        }

        private void showCommsResultTimer_Tick(object sender, EventArgs e) {
            Presenter.OnShowCommsTimer_Tick();
        }
        #endregion
    }
}
