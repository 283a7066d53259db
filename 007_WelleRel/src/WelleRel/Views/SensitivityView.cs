/*
 * Turns clicks, drags and key releases on the sensitivity page into calls on the presenter. Each
 * of the three threshold groups (coarse sensitivity, activation and deactivation) has a plus
 * button, a minus button and a track bar. Every handler forwards to the matching presenter member,
 * passing the touch controller that GlobalParameters holds at that moment. The view keeps no state
 * of its own: values, labels, enabling and visibility are left to the presenter, which reaches
 * them through the exposed control properties.
 */
using WelleRel.Presenters;
using System;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;
using WinFormsTimer = System.Windows.Forms.Timer;

namespace WelleRel.Views
{
	/// <summary>
	/// Sensitivity Control
	/// </summary>
	public partial class SensitivityView : System.Windows.Forms.UserControl, I_SensitivityView
	{
		/// <summary>Main GUI</summary>
		public Presenters.SensitivityPresenter Presenter { get; set; }

		/// <summary>Auto scroll form</summary>
		public Boolean PageAutoScroll
		{
			// Passes through the control's own AutoScroll, so the presenter can switch page
			// scrolling through I_SensitivityView without knowing the concrete control type.
			get { return this.AutoScroll; }
			set { this.AutoScroll = value; }
		}

		/// <summary>Glass thickness Track Bar</summary>
		public TrackBar GlassThickness_TrackBar { get { return this.trackBar_GlassThickness; } }

		/// <summary>Glass thickness Label</summary>
		public Label GlassThickness_Label { get { return this.label_GlassThickness; } }

		/// <summary>Glass thickness Increase button</summary>
		public Button GlassThicknessIncrease_Button { get { return this.button_Increase_GlassThickness; } }

		/// <summary>Glass thickness Decrease button</summary>
		public Button GlassThicknessDecrease_Button { get { return this.button_Decrease_GlassThickness; } }

		/// <summary>Touch Threshold Track Bar</summary>
		public TrackBar TouchThreshold_TrackBar { get { return this.trackBar_TouchThreshold; } }

		/// <summary>Touch Threshold Label</summary>
		public Label TouchThreshold_Label { get { return this.label_TouchThreshold; } }
		
		/// <summary>Touch Threshold Increase button</summary>
		public Button TouchThresholdIncrease_Button { get { return this.button_Increase_TouchThreshold; } }

		/// <summary>Touch Threshold Decrease button</summary>
		public Button TouchThresholdDecrease_Button { get { return this.button_Decrease_TouchThreshold; } }

		/// <summary>Input signal level Progress Bar</summary>
		public ProgressBar SignalLevel_ProgressBar { get { return this.progressBar_SignalLevel_Threshold; } }

		/// <summary>Input signal level Label</summary>
		public Label SignalLevel_Label { get { return this.label_SignalLevel_TouchThreshold; } }

		/// <summary>Lower Touch Threshold Track Bar</summary>
		public TrackBar LowerTouchThreshold_TrackBar { get { return this.trackBar_LowerTouchThreshold; } }

		/// <summary>Lower Touch Threshold Label</summary>
		public Label LowerTouchThreshold_Label { get { return this.label_LowerTouchThreshold; } }

		/// <summary>Lower Touch Threshold Increase button</summary>
		public Button LowerTouchThresholdIncrease_Button { get { return this.button_Increase_LowerTouchThreshold; } }

		/// <summary>Lower Touch Threshold Decrease button</summary>
		public Button LowerTouchThresholdDecrease_Button { get { return this.button_Decrease_LowerTouchThreshold; } }

		/// <summary>Activate Suggested Settings button</summary>
		public Button Suggested_Button { get { return this.button_SuggestedSettings_TouchThreshold; } }
		
		/// <summary>Default Constructor</summary>
		public SensitivityView()
		{
			// Presenter is not set here. It must be assigned before the first event fires, because
			// every handler below dereferences it without a null check.
			InitializeComponent();
		}

		/// <summary>
		/// Increase Glass Thickness Threshold by one step
		/// </summary>
		private void button_Increase_GlassThickness_Click(object sender, EventArgs e)
		{
			// The touch controller is looked up again on every click rather than cached, so the
			// step applies to whichever controller GlobalParameters holds at click time.
			this.Presenter.glassThicknessThreshold.OnIncreaseThreshold( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Decrease Glass Thickness Threshold by one step
		/// </summary>
		private void button_Decrease_GlassThickness_Click(object sender, EventArgs e)
		{
			// Mirrors the increase handler; any lower bound on the value is enforced by the
			// presenter, not here.
			this.Presenter.glassThicknessThreshold.OnDecreaseThreshold( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Update displayed value
		/// </summary>
		private void trackBar_GlassThickness_Scroll(object sender, EventArgs e)
		{
			// Scroll fires for every position while dragging, so this path only refreshes the
			// display. InitializeComponent gives this bar Minimum and Maximum of 1, so it cannot
			// move until its range is changed elsewhere.
			this.Presenter.glassThicknessThreshold.OnUpdateGraphics( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Confirm the Glass Thickness value selected by the User
		/// </summary>
		private void trackBar_GlassThickness_MouseUp(object sender, MouseEventArgs e)
		{
			// MouseUp fires once when the drag is released, which makes it the single commit point
			// for mouse changes; the intermediate Scroll positions are never confirmed.
			this.Presenter.glassThicknessThreshold.OnConfirmChanges( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Increase/Reduce Glass Thickness threshold when [UP] or [DOWN] keys are used
		/// </summary>
		private void trackBar_GlassThickness_KeyUp(object sender, KeyEventArgs e)
		{
			// The whole KeyEventArgs is forwarded, so the presenter decides which keys count; this
			// handler does not filter for Up or Down itself.
			this.Presenter.glassThicknessThreshold.OnDirectionInput( GlobalParameters.controller.GetTouchController(), e );
		}

		/// <summary>
		/// Increases Touch Sensitivity value by one step
		/// </summary>
		private void button_Increase_TouchThreshold_Click(object sender, EventArgs e)
		{
			// Same flow as the coarse sensitivity group, aimed at the activation threshold, whose
			// bar InitializeComponent sets to the range 0 to 100 starting at 21.
			this.Presenter.touchThreshold.OnIncreaseThreshold( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Decreases Touch Sensitivity value by one step
		/// </summary>
		private void button_Decrease_TouchThreshold_Click(object sender, EventArgs e)
		{
			this.Presenter.touchThreshold.OnDecreaseThreshold( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Update graphs after a new touch Sensitivity value is selected
		/// </summary>
		private void trackBar_TouchThreshold_Scroll(object sender, EventArgs e)
		{
			// Only previews the activation value while dragging; nothing is committed until the
			// mouse is released.
			this.Presenter.touchThreshold.OnUpdateGraphics( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Confirm the Touch Threshold value selected by the User
		/// </summary>
		private void trackBar_TouchThreshold_MouseUp(object sender, MouseEventArgs e)
		{
			// Commits the activation value once the drag ends.
			this.Presenter.touchThreshold.OnConfirmChanges( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Increase/Reduce Touch Threshold when [UP] or [DOWN] keys are used
		/// </summary>
		private void trackBar_TouchThreshold_KeyUp(object sender, KeyEventArgs e)
		{
			// Key releases on the activation bar are passed through unfiltered, as for the other
			// bars.
			this.Presenter.touchThreshold.OnDirectionInput( GlobalParameters.controller.GetTouchController(), e );
		}

		/// <summary>
		/// Increase Lower Touch Threshold by one step
		/// </summary>
		private void button_Increase_LowerTouchThreshold_Click(object sender, EventArgs e)
		{
			// Deactivation group; its bar also spans 0 to 100 but starts at 19, and
			// InitializeComponent leaves the whole group disabled and hidden until the presenter
			// shows it.
			this.Presenter.lowerTouchThreshold.OnIncreaseThreshold( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Decrease Lower Touch Threshold by one step
		/// </summary>
		private void button_Decrease_LowerTouchThreshold_Click(object sender, EventArgs e)
		{
			this.Presenter.lowerTouchThreshold.OnDecreaseThreshold( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Update displayed value
		/// </summary>
		private void trackBar_LowerTouchThreshold_Scroll(object sender, EventArgs e)
		{
			// Preview only, as with the other bars; the committed value changes on MouseUp.
			this.Presenter.lowerTouchThreshold.OnUpdateGraphics( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Confirm the Lower Touch Threshold value selected by the User
		/// </summary>
		private void trackBar_LowerTouchThreshold_MouseUp(object sender, MouseEventArgs e)
		{
			// Commits the deactivation value when the drag ends.
			this.Presenter.lowerTouchThreshold.OnConfirmChanges( GlobalParameters.controller.GetTouchController() );
		}

		/// <summary>
		/// Increase/Reduce Lower Touch Threshold when [UP] or [DOWN] keys are used
		/// </summary>
		private void trackBar_LowerTouchThreshold_KeyUp(object sender, KeyEventArgs e)
		{
			// Forwards key releases on the deactivation bar unchanged.
			this.Presenter.lowerTouchThreshold.OnDirectionInput( GlobalParameters.controller.GetTouchController(), e );
		}

		/// <summary>
		/// Opens the Suggested Settings window
		/// </summary>
		private void button_SuggestedSettings_TouchThreshold_Click(object sender, EventArgs e)
		{
			// Unlike the threshold handlers, this passes GlobalParameters.controller itself rather
			// than the result of GetTouchController().
			this.Presenter.OnLaunchSuggestedSettings( GlobalParameters.controller );
		}
	}
}
