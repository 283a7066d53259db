/*
 * Backs the firmware update page, which has a Browse button, a progress bar and a status label. A
 * presenter is assigned from outside through Presenter. It then drives the page through the
 * exposed properties, and the click handler hands the work back to it.
 */
using System;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Presenters;

namespace WelleRel.Views {
    public partial class FirmwareUpdateView : UserControl, I_FirmwareUpdateView {
        #region Constructor
        public FirmwareUpdateView() {
            InitializeComponent();
        }
        #endregion

        public FirmwareUpdatePresenter Presenter { get; set; }

        /// <summary>
        /// Presenter must be set before the first click or this throws. The controller passed in is
        /// whatever GlobalParameters holds at click time, and that may be null.
        /// </summary>
        private void button_FirmwareUpdate_Browse_Click(object sender, EventArgs e) {
            Presenter.OnFirmwareUpdate(GlobalParameters.controller.GetTouchController());
        }

        #region Getter/Setters
        public Boolean PageAutoScroll {
            get { return AutoScroll; }
            set { AutoScroll = value; }
        }

        public String FirmwareUpdate_Status {
            get {
                return label_FirmwareUpdate_Status.Text;
            }
            set {
                label_FirmwareUpdate_Status.Text = value;
            }
        }

        public ProgressBar FirmwareUpdate_ProgressBar {
            get {
                return progressBar_FirmwareUpdate;
            }
        }

        /// <summary>
        /// The button starts disabled, so the presenter has to enable it through this property
        /// before the user can browse.
        /// </summary>
        public Button FirmwareUpdateBrowse_Button {
            get {
                return button_FirmwareUpdate_Browse;
            }
        }
        #endregion
    }
}
