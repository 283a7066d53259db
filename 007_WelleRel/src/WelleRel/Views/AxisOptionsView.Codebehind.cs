/*
 * Exposes the axis page's three button-and-checkbox pairs to its presenter and turns clicks into
 * presenter calls. A button click flips its checkbox, and the checkbox's CheckedChanged handler
 * then passes the current touch controller to the presenter. Both steps act only while the
 * checkbox is enabled. The buttons and checkboxes all start disabled, so nothing reaches the
 * presenter until something enables them.
 */
using System;
using System.Windows.Forms;
using WelleRel;
using WelleRel.Presenters;

namespace WelleRel.Views {

    public partial class AxisOptionsView: UserControl, I_AxisOptionsView {

        /// <summary>
        /// Must be assigned before any checkbox is enabled, because the handlers call it without a
        /// null check.
        /// </summary>
        public AxisOptionsPresenter Presenter { get; set; }


        #region I_View Members
        public bool PageAutoScroll {
            set { AutoScroll = value; }
        }
        #endregion



        #region I_AxisOptionsView Members
        /// <summary>
        /// Handed out so the presenter can enable these controls and set their state directly.
        /// </summary>
        public System.Windows.Forms.Button InvertXAxis_Button {
            get {
                return button_InvertXAxis;
            }
        }

        public System.Windows.Forms.CheckBox InvertXAxis_CheckBox {
            get {
                return checkBox_InvertXAxis;
            }
        }
        public System.Windows.Forms.Button InvertYAxis_Button {
            get {
                return button_InvertYAxis;
            }
        }

        public System.Windows.Forms.CheckBox InvertYAxis_CheckBox {
            get {
                return checkBox_InvertYAxis;
            }
        }
        public System.Windows.Forms.Button SwapXYAxis_Button {
            get {
                return button_SwapXY;
            }
        }

        public System.Windows.Forms.CheckBox SwapXYAxis_CheckBox {
            get {
                return checkBox_SwapXY;
            }
        }
        #endregion




        public AxisOptionsView() {
            InitializeComponent();
        }

        /// <summary>
        /// Toggling Checked here raises checkBox_InvertXAxis_CheckedChanged, which makes the
        /// presenter call.
        /// </summary>
        private void button_InvertXAxis_Click(object sender, EventArgs e) {
            if (checkBox_InvertXAxis.Enabled) {
                checkBox_InvertXAxis.Checked = !checkBox_InvertXAxis.Checked;
            }
        }
        /// <summary>
        /// Checked can be set while the checkbox is disabled. That still raises this event, but the
        /// guard skips the presenter call.
        /// </summary>
        private void checkBox_InvertXAxis_CheckedChanged(object sender, EventArgs e) {
            if (checkBox_InvertXAxis.Enabled) {
                Presenter.OnXAxisChanged(GlobalParameters.controller.GetTouchController());
            }
        }

        /// <summary>
        /// Same toggle-then-notify pair as the X axis, ending in OnYAxisChanged.
        /// </summary>
        private void button_InvertYAxis_Click(object sender, EventArgs e) {
            if (checkBox_InvertYAxis.Enabled) {
                checkBox_InvertYAxis.Checked = !checkBox_InvertYAxis.Checked;
            }
        }
        private void checkBox_InvertYAxis_CheckedChanged(object sender, EventArgs e) {
            if (checkBox_InvertYAxis.Enabled) {
                Presenter.OnYAxisChanged(GlobalParameters.controller.GetTouchController());
            }
        }

        /// <summary>
        /// Same pattern again, ending in OnXYSwapChanged.
        /// </summary>
        private void button_SwapXY_Click(object sender, EventArgs e) {
            if (checkBox_SwapXY.Enabled) {
                checkBox_SwapXY.Checked = !checkBox_SwapXY.Checked;
            }
        }
        private void checkBox_SwapXY_CheckedChanged(object sender, EventArgs e) {
            if (checkBox_SwapXY.Enabled) {
                Presenter.OnXYSwapChanged(GlobalParameters.controller.GetTouchController());
            }
        }

    }
}
