/*
 * Turns user actions on the pressure settings page into presenter calls, and exposes the page's
 * raw controls so the presenter can read and set them directly. The view keeps no state of its
 * own. The two sensing buttons only flip their checkboxes, so every sensing change reaches the
 * presenter through CheckedChanged. Each slider has two steps: dragging refreshes only the
 * display, and releasing the mouse confirms the value with the touch controller fetched from
 * GlobalParameters at that moment.
 */
using System;
using System.Windows.Forms;
using WelleRel.Presenters;

namespace WelleRel.Views
{
    public partial class PressureSensingView : UserControl, I_PressureSensingView
    {
        /// <summary>
        /// Must be assigned before the user can interact, because every handler below uses it
        /// without a null check.
        /// </summary>
        public PressureSensingPresenter Presenter { get; set; }

        /// <summary>
        /// Write-only and passed straight to AutoScroll. The designer fixes the page at 762 by 447,
        /// so a smaller host area needs scrolling turned on here.
        /// </summary>
        public bool PageAutoScroll
        {
            set
            {
                this.AutoScroll = value;
            }
        }

        #region I_PressureSensingView Interface Elements
        public CheckBox PressureSensing_OS_CheckBox
        {
            get { return this.checkBox_PressureSensing_OS; }
        }

        public CheckBox PressureSensing_APP_CheckBox
        {
            get { return this.checkBox_PressureSensing_APP; }
        }

        public Button PressureSensing_OS_Button
        {
            get { return this.button_PressureSensing_OS; }
        }

        public Button PressureSensing_APP_Button
        {
            get { return this.button_PressureSensing_APP; }
        }

        /// <summary>
        /// Continuous bar whose designer range is 0 to 1024.
        /// </summary>
        public ProgressBar PressureSensingSignal_ProgressBar
        {
            get { return this.progressBar_PressureSignal; }
        }

        public Label PressureSensingSignal_Label
        {
            get { return this.label_PressureSignal; }
        }

        /// <summary>
        /// Designer range is 1 to 10000, with a starting value of 19.
        /// </summary>
        public TrackBar PressureScaling_TrackBar
        {
            get { return this.trackBar_PressureScaling; }
        }

        public Label PressureScaling_Label
        {
            get { return this.label_PressureScaling; }
        }

        public Button PressureScaling_Increase_Button
        {
            get { return this.button_PressureScaling_Increase; }
        }

        public Button PressureScaling_Decrease_Button
        {
            get { return this.button_PressureScaling_Decrease; }
        }

        /// <summary>
        /// Designer range is 0 to 100, with a starting value of 21.
        /// </summary>
        public TrackBar PressureSmoothing_TrackBar
        {
            get { return this.trackBar_PressureSmoothing; }
        }

        public Label PressureSmoothing_Label
        {
            get { return this.label_PressureSmoothing; }
        }

        public Button PressureSmoothing_Increase_Button
        {
            get { return this.button_PressureSmoothing_Increase; }
        }

        public Button PressureSmoothing_Decrease_Button
        {
            get { return this.button_PressureSmoothing_Decrease; }
        }
        #endregion

        public PressureSensingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The wide button does not call the presenter itself. Flipping the checkbox raises
        /// CheckedChanged, so both ways of toggling end in one presenter call per change.
        /// </summary>
        private void button_PressureSensing_APP_Click(object sender, EventArgs e)
        {
            // Toggle the state of the checkbox
            checkBox_PressureSensing_APP.Checked = !checkBox_PressureSensing_APP.Checked;
        }

        /// <summary>
        /// CheckedChanged fires only when the value really changes, including when the presenter
        /// sets Checked through the interface, so those writes also reach OnPressureSensing_APP.
        /// </summary>
        private void checkBox_PressureSensing_APP_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.OnPressureSensing_APP();
        }

        private void button_PressureSensing_OS_Click(object sender, EventArgs e)
        {
            // Toggle the state of the checkbox
            checkBox_PressureSensing_OS.Checked = !checkBox_PressureSensing_OS.Checked;
        }

        private void checkBox_PressureSensing_OS_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.OnPressureSensing_OS();
        }

        /// <summary>
        /// Step buttons pass the controller current at click time to the presenter's smoothing
        /// object, which handles the step itself.
        /// </summary>
        private void button_PressureSmoothing_Increase_Click(object sender, EventArgs e)
        {
            Presenter.pressureSmoothing.OnIncreaseThreshold(GlobalParameters.controller.GetTouchController());
        }

        private void button_PressureSmoothing_Decrease_Click(object sender, EventArgs e)
        {
            Presenter.pressureSmoothing.OnDecreaseThreshold(GlobalParameters.controller.GetTouchController());
        }

        /// <summary>
        /// Scroll fires many times during a drag, so during a drag this only refreshes the graphics
        /// and sends nothing to the controller. Keyboard and wheel changes are confirmed at once.
        /// </summary>
        private void trackBar_PressureSmoothing_Scroll(object sender, EventArgs e)
        {
            Presenter.pressureSmoothing.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());
            if (Control.MouseButtons == MouseButtons.None)
                Presenter.pressureSmoothing.OnConfirmChanges(GlobalParameters.controller.GetTouchController());
        }

        /// <summary>
        /// Runs once when the mouse is released, including after a plain click on the track bar.
        /// </summary>
        private void trackBar_PressureSmoothing_MouseUp(object sender, MouseEventArgs e)
        {
            Presenter.pressureSmoothing.OnConfirmChanges(GlobalParameters.controller.GetTouchController());
        }

        /// <summary>
        /// Scaling handlers mirror the smoothing ones and use the same refresh-then-confirm split.
        /// </summary>
        private void button_PressureScaling_Increase_Click(object sender, EventArgs e)
        {
            Presenter.pressureScaling.OnIncreaseThreshold(GlobalParameters.controller.GetTouchController());
        }

        private void button_PressureScaling_Decrease_Click(object sender, EventArgs e)
        {
            Presenter.pressureScaling.OnDecreaseThreshold(GlobalParameters.controller.GetTouchController());
        }

        private void trackBar_PressureScaling_Scroll(object sender, EventArgs e)
        {
            Presenter.pressureScaling.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());
            if (Control.MouseButtons == MouseButtons.None)
                Presenter.pressureScaling.OnConfirmChanges(GlobalParameters.controller.GetTouchController());
        }

        private void trackBar_PressureScaling_MouseUp(object sender, MouseEventArgs e)
        {
            Presenter.pressureScaling.OnConfirmChanges(GlobalParameters.controller.GetTouchController());
        }
    }
}
