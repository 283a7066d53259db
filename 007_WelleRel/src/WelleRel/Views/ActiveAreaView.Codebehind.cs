/*
 * Exposes the active-area page's preset list, four coordinate boxes and preview panels to its
 * presenter, and forwards their events to it. Picking a list entry calls OnActiveAreaSelected.
 * Editing any coordinate calls OnActiveAreaChanged with that box and the current touch controller.
 * Every repaint of the inner bezel panel calls OnDrawActiveArea. Unlike the axis page, no handler
 * checks Enabled, so Presenter must be set before the page is shown or edited.
 */
using System;
using System.Windows.Forms;
using WelleRel;
using WelleRel.Presenters;

namespace WelleRel.Views {
    public partial class ActiveAreaView: UserControl, I_ActiveAreaView {

        public ActiveAreaPresenter Presenter { get; set; }


        #region I_View Members
        public bool PageAutoScroll {
            get { return AutoScroll; }
            set { AutoScroll = value; }
        }
        #endregion

        #region I_ActiveAreaView Members
        public ListBox ActiveAreas_ListBox {
            get {
                return listBox_ActiveArea;
            }
        }

        public NumericUpDown ActiveArea_TL_X_NumericUpDown {
            get {
                return numericUpDown_ActiveArea_TL_X;
            }
        }

        public NumericUpDown ActiveArea_TL_Y_NumericUpDown {
            get {
                return numericUpDown_ActiveArea_TL_Y;
            }
        }

        /// <summary>
        /// The BR boxes start at 4095 and the TL boxes at 0, so the initial corners span the whole
        /// 0 to 4095 range. Every box is limited to that range.
        /// </summary>
        public NumericUpDown ActiveArea_BR_X_NumericUpDown {
            get {
                return numericUpDown_ActiveArea_BR_X;
            }
        }

        public NumericUpDown ActiveArea_BR_Y_NumericUpDown {
            get {
                return numericUpDown_ActiveArea_BR_Y;
            }
        }

        /// <summary>
        /// Inner preview panel, 512×288 pixels, placed 15 pixels inside the black 542×318 outer
        /// panel.
        /// </summary>
        public Panel InnerBezel_Panel {
            get {
                return panel_ActiveArea_Bezel_Inner;
            }
        }

        public Panel OuterBezel_Panel {
            get {
                return panel_ActiveArea_Bezel_Outer;
            }
        }
        #endregion

        public ActiveAreaView() {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every repaint of the inner panel. The PaintEventArgs and its Graphics are not
        /// passed to the presenter.
        /// </summary>
        private void panel_ActiveArea_Bezel_Inner_Paint(object sender, PaintEventArgs e) {
            Presenter.OnDrawActiveArea();
        }
        private void listBox_ActiveArea_SelectedIndexChanged(object sender, EventArgs e) {
            Console.WriteLine("CHANGED......");
            Presenter.OnActiveAreaSelected();
        }
        /// <summary>
        /// All four boxes share this call, and the sender tells the presenter which coordinate
        /// changed. A value set from code also raises ValueChanged and lands here.
        /// </summary>
        private void numericUpDown_ActiveArea_TL_X_ValueChanged(object sender, EventArgs e) {
            Presenter.OnActiveAreaChanged((NumericUpDown)sender, GlobalParameters.controller.GetTouchController());
        }
        private void numericUpDown_ActiveArea_TL_Y_ValueChanged(object sender, EventArgs e) {
            Presenter.OnActiveAreaChanged((NumericUpDown)sender, GlobalParameters.controller.GetTouchController());
        }
        private void numericUpDown_ActiveArea_BR_X_ValueChanged(object sender, EventArgs e) {
            Presenter.OnActiveAreaChanged((NumericUpDown)sender, GlobalParameters.controller.GetTouchController());
        }
        private void numericUpDown_ActiveArea_BR_Y_ValueChanged(object sender, EventArgs e) {
            Presenter.OnActiveAreaChanged((NumericUpDown)sender, GlobalParameters.controller.GetTouchController());
        }

    }
}
