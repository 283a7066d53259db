/*
 * Runs the basic-setup screen for one touch controller. It picks a setup model by controller type
 * and samples it from a 100 ms timer. About once a second it asks the model's checkState whether
 * setup has finished. When that returns 255, sampling stops and a second 100 ms timer runs a short
 * exit sequence. That sequence waits about a second, adds exit instructions to the guidance label,
 * and then accepts ESC, a click, or, on most devices, a touch held for about two seconds. Every
 * exit goes through ExitForm, which stops the exit timer and the model's state machine before
 * closing the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Models;
using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class BasicSetupPresenter
    {
        /// <summary>
        /// Steps of the exit sequence. NULL is the field default and means the exit sequence has
        /// not started, which is what lets the sampling timer keep re-arming itself.
        /// </summary>
        enum States
        {
            NULL = 0,
            INIT,
            WAIT_FOR_ONE_SECOND,
            WAIT_FOR_TOUCH
        }

        private readonly I_BasicSetupView view;
        private TouchController touchController;
        private BasicSetup basicSetup;
        /// <summary>
        /// Sampling ticks since the last checkState call. It is reset each time ticks times the
        /// interval reaches 1000 ms.
        /// </summary>
        private int basicSetupTickCounter;
        /// <summary>
        /// 100 ms exit ticks. In WAIT_FOR_ONE_SECOND, 10 ticks give the one-second pause. In
        /// WAIT_FOR_TOUCH it counts consecutive touched ticks, so 20 means a hold of about two
        /// seconds.
        /// </summary>
        private ushort exitCounter_100ms;
        /// <summary>
        /// Stays NULL until ExitStateMachine sets it to INIT.
        /// </summary>
        private BasicSetupPresenter.States exitState;
        private bool DebugText = false;

        public BasicSetupPresenter(I_BasicSetupView _view, TouchController newTouchController)
        {
            view = _view;
            view.Presenter = this;
            this.touchController = newTouchController;
            InitialiseGUI();
        }

        public void InitialiseGUI()
        {
            // ZXY150, ZXY200, ZXY300 and ZXY500 share the MT model. Any other type leaves
            // basicSetup null, and each caller below checks for that except sampleData, whose
            // exception the Timer_Tick catch turns into ExitForm.
            switch (this.touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    this.basicSetup = new BasicSetup_ZXY100(view.BasicSetup_Panel, view.Guidance_Label, view.UserMessage_Label, this.touchController);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    this.basicSetup = new BasicSetup_ZXY110(view.BasicSetup_Panel, view.Guidance_Label, view.UserMessage_Label, this.touchController);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    this.basicSetup = new BasicSetup_MT(view.BasicSetup_Panel, view.Guidance_Label, view.UserMessage_Label, this.touchController);
                    break;
                default:
                    basicSetup = null;
                    break;
            }
            view.Guidance_Label.BorderStyle = BorderStyle.FixedSingle;
            // The label stays hidden until the exit sequence appends its instructions and shows
            // it.
            view.Guidance_Label.Visible = false;
            view.Guidance_Label.ForeColor = Color.Blue;
            view.Guidance_Label.TextAlign = ContentAlignment.MiddleCenter;
            view.BasicSetupForm_WindowState = FormWindowState.Maximized;
            // Timer_Tick is subscribed once here, but the timer does not run until OnLoadForm
            // enables it.
            view.BasicSetup_Timer.Tick += Timer_Tick;
        }

        public void OnLoadForm()
        {
            if (basicSetup != null)
            {
                // Starts the model's state machine first, then builds the graphics and centres
                // them.
                basicSetup.StartStateMachine();
                basicSetup.InitialiseGraphics();
                basicSetup.CentreGraphics();
            }
            // The one-second check in Timer_Tick depends on this interval: 10 ticks × 100 ms =
            // 1000.
            view.BasicSetup_Timer.Interval = 100;
            view.BasicSetup_Timer.Enabled = true;
        }
        

        public void OnKeyDown(object sender, KeyEventArgs e)
        {           
            if (e.KeyCode == Keys.Escape)
                ExitForm();            
        }
        
        public void OnMouseClick()
        {
            // Clicks are ignored until the exit sequence reaches WAIT_FOR_TOUCH, so a click during
            // setup does not close the form.
            if (this.exitState != BasicSetupPresenter.States.WAIT_FOR_TOUCH)
                return;
            this.ExitForm();
        }

        public void OnFormSizeChanged()
        {

            // A resize only rebuilds the graphics; centring is done separately through
            // CentreGraphics.
            if (basicSetup != null)
                basicSetup.InitialiseGraphics();

        }

        public void CentreGraphics()
        {
            if (basicSetup != null)
                basicSetup.CentreGraphics();
        }

        public void ExitForm()
        {
            // Stops the exit timer first so its ticks end before the form closes.
            view.ExitStateMachine_Timer.Enabled = false;
            // The model's state machine is stopped only when there is a model, a controller and a
            // comms port.
            if (basicSetup != null && touchController != null && touchController.commsPort != null)
                basicSetup.stopStateMachine();
            view.BasicSetup_Form.Close();
        }

        internal void SetScreen(Screen _thisScreen)
        {
            // With no model, the form is not moved to the requested screen.
            if (basicSetup == null)
                return;
            basicSetup.TargetScreen = _thisScreen;
            // Moves the form to the target screen's top-left corner and then maximises it, so it
            // fills that screen.
            view.BasicSetupForm_Location = new Point(basicSetup.TargetScreen.Bounds.Left, basicSetup.TargetScreen.Bounds.Top);
            view.BasicSetupForm_WindowState = FormWindowState.Maximized;           
        }

        private void ExitStateMachine()
        {
            // Sampling stops here. This is reached only from Timer_Tick, which stops re-arming
            // once exitState leaves NULL, so the Tick handler below is added just once per
            // presenter.
            view.BasicSetup_Timer.Enabled = false;
            view.ExitStateMachine_Timer.Interval = 100;
            view.ExitStateMachine_Timer.Enabled = true;
            view.ExitStateMachine_Timer.Tick += ExitStateMachineTimer_Tick;
            view.ExitStateMachine_Timer.Start();
            this.exitState = BasicSetupPresenter.States.INIT;
        }

        private void Timer_Tick(object sender, EventArgs eventArgs)
        {
            // The timer is off while the handler runs and is re-enabled only at the end, so the
            // next tick is timed from when this one finishes.
            view.BasicSetup_Timer.Enabled = false;
            // A missing or UNKNOWN controller closes the form without sampling.
            if (touchController == null || touchController.touchControllerType == TouchController.TouchControllerType.UNKNOWN)
            {
                ExitForm();
                return;
            }
            try
            {
                basicSetup.sampleData();
            }catch (Exception ex)
            {
                Console.WriteLine("e=" + ex.ToString());
                ExitForm();
                return;
            }
            this.basicSetupTickCounter++;
            // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds. It is used only
            // in the debug line, which prints the last five digits.
            long Now = DateTime.Now.Ticks / 10000L;
            if (this.DebugText)
                Console.WriteLine("=== BS TIMER TICK : " + (Now % 100000L).ToString() + " @ " + this.basicSetupTickCounter.ToString());
            // At the 100 ms interval, the tenth tick gives 10 × 100 = 1000 and triggers the check,
            // after which the counter restarts.
            if (this.basicSetupTickCounter * view.BasicSetup_Timer.Interval >= 1000)
            {
                this.basicSetupTickCounter = 0;
                // A result of 255 from checkState ends setup and starts the exit sequence.
                if (basicSetup.checkState() == 255)
                    ExitStateMachine();
            }
            // Sampling re-arms only while the exit sequence has not begun.
            if (this.exitState == BasicSetupPresenter.States.NULL)
                view.BasicSetup_Timer.Enabled = true;
        }

        private void ExitStateMachineTimer_Tick(object sender, EventArgs e)
        {
            // The timer is off during the handler and re-enabled at the end, unless ExitForm has
            // returned first.
            view.ExitStateMachine_Timer.Enabled = false;
            bool exitIsTouched = false;
            // The counter is incremented before the switch. After a reset to 0 in WAIT_FOR_TOUCH,
            // the first touched tick counts as 1.
            ++this.exitCounter_100ms;
            switch (this.exitState)
            {
                case BasicSetupPresenter.States.WAIT_FOR_TOUCH:
                    
                    // Devices for which isElvezaHidEtsDevice is true get no touch-to-exit path,
                    // only ESC.
                    if (!this.touchController.commsPort.isElvezaHidEtsDevice())
                    {                                                
                        // Each touched tick adds one, and a released tick resets the counter to 0.
                        // Exit therefore needs 20 consecutive touched ticks.
                        if (this.touchController.isTouched())
                        {
                            exitIsTouched = true;
                            if (exitCounter_100ms >= 20)
                            {
                                ExitForm();
                                return;
                            }
                            break;
                        }
                        this.exitCounter_100ms = (ushort)0;
                        break;
                    }
                    break;
                case BasicSetupPresenter.States.INIT:
                    // INIT lasts exactly one tick.
                    this.exitState = BasicSetupPresenter.States.WAIT_FOR_ONE_SECOND;                    
                    break;
                case BasicSetupPresenter.States.WAIT_FOR_ONE_SECOND:
                    // The counter keeps counting across INIT from its field value, so the
                    // instructions appear about ten ticks, or one second, after the exit sequence
                    // starts.
                    if ((int)this.exitCounter_100ms >= 10)
                    {
                        if (this.touchController.commsPort.isElvezaHidEtsDevice())
                        {
                            // The text is appended to whatever guidance the model already put in
                            // the label.
                            this.view.Guidance_Label.Text += "\n\nPress \"ESC\" key to exit";
                        }
                        else
                        {
                            this.view.Guidance_Label.Text += "\n\nPress \"ESC\" key or touch and hold to exit";
                        }
                        this.view.Guidance_Label.Visible = true;
                        this.exitCounter_100ms = (ushort)0;
                        this.exitState = BasicSetupPresenter.States.WAIT_FOR_TOUCH;
                        break;
                    }
                    break;
                default:
                    break;
            }
            if (this.DebugText)
                Console.WriteLine("ExitSM: T:" + exitIsTouched.ToString() + " 100ms:" + this.exitCounter_100ms.ToString());
            // Re-arms for the next 100 ms tick.
            view.ExitStateMachine_Timer.Enabled = true;
        }
    }
}
