/*
 * Runs a touch controller's basic setup full screen, choosing a BasicSetup variant from the
 * controller type and letting it draw into the panel and both labels. On Load the setup's state
 * machine starts, and a 100 ms timer samples data on each tick and asks checkState roughly once a
 * second whether setup is done. A result of 255 hands control to a second 100 ms timer running an
 * exit state machine. That machine waits about a second, appends exit instructions to the guidance
 * text, then waits for a touch held about two seconds. Escape, a panel click in the final state, a
 * sampling exception or a missing controller all close the form through exitForm, which stops the
 * setup state machine first.
 */
#region Using Directives

using System;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Bratetor.SolriTro;


#endregion

namespace WelleRel
{
  public class BasicSetupForm : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label_Guidance;
    private System.Windows.Forms.Label label_UserMessage;
    private System.Windows.Forms.Timer exitStateMachineTimer;
    private System.Windows.Forms.Timer basicSetupTimer;
    private System.Windows.Forms.Panel panel_Form;
    /// <summary>
    /// Shared by the setup object and the exit state machine; if it is null or its type is NONE,
    /// the next setup tick closes the form.
    /// </summary>
    private Bratetor.SolriTro.TouchController touchController;

    public BasicSetupForm(Bratetor.SolriTro.TouchController newTouchController)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      touchController = newTouchController;
      // ZXY100 and ZXY110 each get their own setup class, ZXY150 to ZXY500 share BasicSetup_MT,
      // and any other type leaves bs null.
      switch (touchController.touchControllerType)
      {
        case TouchController.TouchControllerType.ZXY100:
          bs = new BasicSetup_ZXY100(panel_Form, label_Guidance,label_UserMessage,touchController);
          break;
        case TouchController.TouchControllerType.ZXY110:
          bs = new BasicSetup_ZXY110(panel_Form, label_Guidance,label_UserMessage,touchController);
          break;
        case TouchController.TouchControllerType.ZXY150:
        case TouchController.TouchControllerType.ZXY200:
        case TouchController.TouchControllerType.ZXY300:
        case TouchController.TouchControllerType.ZXY500:
          bs = new BasicSetup_MT(panel_Form, label_Guidance,label_UserMessage,touchController);
          break;
        default:
          // error!
          bs = null;
          break;
      }

      label_Guidance.BorderStyle = BorderStyle.FixedSingle;
      // Kept hidden here; the exit state machine makes it visible when it adds the exit
      // instructions.
      label_Guidance.Visible = false;
      label_Guidance.ForeColor = System.Drawing.Color.Blue;
      label_Guidance.TextAlign = ContentAlignment.MiddleCenter;

      WindowState = FormWindowState.Maximized;
    }

    void BasicSetupForm_Load(object sender, System.EventArgs e)
    {
      bs.startStateMachine();   // this will load initial guidance for the user into "Label_Guidance"
      // Graphics are initialised and centred only after the state machine has set its first
      // guidance text, so the centring accounts for that text.
      bs.initTheGraphics();
      bs.centreTheGraphics();

      basicSetupTimer.Interval = 100;
      basicSetupTimer.Enabled = true;
    }

    internal void setScreen(Screen thisScreen)
    {
      bs.TargetScreen = thisScreen;
      // Moving to the screen's top-left corner before maximizing makes the maximized window cover
      // that monitor.
      Location = new Point(bs.TargetScreen.Bounds.Left, bs.TargetScreen.Bounds.Top);
      WindowState = FormWindowState.Maximized;
    }

    private void basicSetupTimer_Tick(object sender, System.EventArgs eventArgs)
    {
      basicSetupTimer.Enabled = false;  // stop this time whilst processing

      if ((touchController == null) || (touchController.touchControllerType == TouchController.TouchControllerType.NONE))
      {
        exitForm();
        return;
      }

      try
      {
        bs.sampleData();
      }
      catch (Exception eThrown)
      {
        // Any exception from sampling ends basic setup rather than retrying on the next tick.
        Console.WriteLine("e=" + eThrown.ToString());
        exitForm();
        return;
      }

      basicSetupTickCounter++;

      long ticks = System.DateTime.Now.Ticks / 10000;  // convert to milliseconds
      if (DebugText) Console.WriteLine("=== BS TIMER TICK : " + (ticks %100000) + " @ " + basicSetupTickCounter);

      // check the status of this exit condition once per second or so

      if ((basicSetupTickCounter * basicSetupTimer.Interval) >= 1000)
      {
        // With the 100 ms interval the counter reaches 10 after ten ticks, and 10 * 100 = 1000, so
        // the state check runs about once a second.
        basicSetupTickCounter = 0;

        // Only 255 means finished; any other value keeps the setup timer polling.
        int result = bs.checkState();
        if (result == 255)
        {
          // Basic Setup has finished, exit
          startExitStateMachine();
        }
      }

      if (exitState == States.NULL)  // if the exit state machine has run, don't restart the basic setup timer
      {
        basicSetupTimer.Enabled = true;  // restart the basic setup timer for the next time
      }
    }

    private void startExitStateMachine()
    {
      basicSetupTimer.Enabled = false;

      exitStateMachineTimer.Interval = 100;
      exitStateMachineTimer.Enabled = true;
      exitStateMachineTimer.Tick += new System.EventHandler(exitStateMachineTimer_Tick);
      exitStateMachineTimer.Start();

      // Leaving NULL here is what stops basicSetupTimer_Tick from re-enabling its own timer once
      // this call returns.
      exitState = States.INIT;
    }

    private void exitStateMachineTimer_Tick(object sender, System.EventArgs e)
    {
      exitStateMachineTimer.Enabled = false;  // stop this time whilst processing

      // this next variable is predominantly for debug
      bool touched = false;

      // Counts 100 ms ticks; it is reset when WAIT_FOR_TOUCH is entered and again on every tick
      // without a touch.
      exitCounter_100ms++;

      switch (exitState)
      {
        case States.INIT:
          exitState = States.WAIT_FOR_ONE_SECOND;
          break;

        case States.WAIT_FOR_ONE_SECOND:
          if (exitCounter_100ms >= 10)
          {
            // tell the user to exit

            if( touchController.commsPort.isElvezaHidEtsDevice() )
            {
                // When isElvezaHidEtsDevice is true only Escape is offered, and WAIT_FOR_TOUCH
                // then does nothing on each tick.
                label_Guidance.Text +=
              "\n\nPress \"ESC\" key to exit";
            }
            else
            { 
                label_Guidance.Text +=
              "\n\nPress \"ESC\" key or touch and hold to exit";
            }
            label_Guidance.Visible = true;

            exitCounter_100ms = 0;
            exitState = States.WAIT_FOR_TOUCH;
          }
          break;

        case States.WAIT_FOR_TOUCH:
            if ( ! touchController.commsPort.isElvezaHidEtsDevice())
            {
                // Exiting by touch needs 20 consecutive touched ticks, about two seconds at 100
                // ms; a single untouched tick starts the count again.
                if (touchController.isTouched())
                {
                    touched = true;

                    if (exitCounter_100ms >= 20)
                    {
                        exitForm();
                        // Returning here skips re-enabling the timer, so the exit machine stops
                        // with the form.
                        return;
                    }
                }
                else
                {
                    exitCounter_100ms = 0;
                }
            }
          break;
      }
      if (DebugText) Console.WriteLine("ExitSM: T:" + touched + " 100ms:" + exitCounter_100ms);

      exitStateMachineTimer.Enabled = true;  // restart the exit state machine timer for the next state
    }

    public void BasicSetupForm_KeyDown(object sender, KeyEventArgs e)
    {
      // if escape pressed, shut down immediately
      if (e.KeyCode == Keys.Escape)
      {
        exitForm();
      }
    }

    private void panel_Form_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Clicks before the exit instructions appear are ignored, so touches made during setup
      // cannot close the form.
      if (exitState == States.WAIT_FOR_TOUCH)
      {
        exitForm();
      }
    }

    private void exitForm()
    {
      exitStateMachineTimer.Enabled = false;
      // stopStateMachine is called only when both the controller and its comms port exist.
      if ((touchController != null) && (touchController.commsPort != null))
      {
        bs.stopStateMachine();
      }
      Close();
    }

    private void label_UserMessage_TextChanged(object sender, EventArgs e)
    {
      // A text change can resize the label, so the graphics are re-centred around it.
      bs.centreTheGraphics();
    }

    private void label_Guidance_TextChanged(object sender, EventArgs e)
    {
      bs.centreTheGraphics();
    }

    private void panel_Form_SizeChanged(object sender, EventArgs e)
    {
      // SizeChanged can fire during InitializeComponent, before the constructor assigns bs.
      if (bs != null) bs.initTheGraphics();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.label_UserMessage = new System.Windows.Forms.Label();
      this.label_Guidance = new System.Windows.Forms.Label();
      this.exitStateMachineTimer = new System.Windows.Forms.Timer(this.components);
      this.basicSetupTimer = new System.Windows.Forms.Timer(this.components);
      this.panel_Form = new System.Windows.Forms.Panel();
      this.panel_Form.SuspendLayout();
      this.SuspendLayout();
      //
      // label_UserMessage
      //
      this.label_UserMessage.AutoSize = true;
      this.label_UserMessage.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label_UserMessage.ForeColor = System.Drawing.Color.Red;
      this.label_UserMessage.Location = new System.Drawing.Point(400, 160);
      this.label_UserMessage.Name = "label_UserMessage";
      this.label_UserMessage.Size = new System.Drawing.Size(109, 17);
      this.label_UserMessage.TabIndex = 1;
      this.label_UserMessage.Text = "<User message>";
      this.label_UserMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.label_UserMessage.Visible = false;
      this.label_UserMessage.TextChanged += new System.EventHandler(this.label_UserMessage_TextChanged);
      //
      // label_Guidance
      //
      this.label_Guidance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.label_Guidance.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label_Guidance.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.label_Guidance.Location = new System.Drawing.Point(200, 10);
      this.label_Guidance.Name = "label_Guidance";
      this.label_Guidance.Size = new System.Drawing.Size(400, 150);
      this.label_Guidance.TabIndex = 0;
      this.label_Guidance.Text = "label1";
      this.label_Guidance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.label_Guidance.TextChanged += new System.EventHandler(this.label_Guidance_TextChanged);
      //
      // basicSetupTimer
      //
      this.basicSetupTimer.Tick += new System.EventHandler(this.basicSetupTimer_Tick);
      //
      // panel_Form
      //
      this.panel_Form.Controls.Add(this.label_UserMessage);
      this.panel_Form.Controls.Add(this.label_Guidance);
      this.panel_Form.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel_Form.Location = new System.Drawing.Point(0, 0);
      this.panel_Form.Name = "panel_Form";
      this.panel_Form.Size = new System.Drawing.Size(800, 600);
      this.panel_Form.TabIndex = 1;
      this.panel_Form.SizeChanged += new System.EventHandler(this.panel_Form_SizeChanged);
      this.panel_Form.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel_Form_MouseClick);
      //
      // BasicSetupForm
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.Controls.Add(this.panel_Form);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "BasicSetupForm";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "SelsaRex - Basic Setup";
      this.Load += new System.EventHandler(this.BasicSetupForm_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BasicSetupForm_KeyDown);
      this.panel_Form.ResumeLayout(false);
      this.panel_Form.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion

    private BasicSetup bs;
    private int basicSetupTickCounter;

    /// <summary>
    /// NULL must be zero so that the default field value means the exit machine has not started,
    /// which the setup tick tests.
    /// </summary>
    private enum States : int
    {
      // NULL must be zero for states
      NULL = 0,
      INIT,
      WAIT_FOR_ONE_SECOND,
      WAIT_FOR_TOUCH
    };
    private States exitState;
    private ushort exitCounter_100ms;

    /// <summary>
    /// When true, both tick handlers write timing traces to the console.
    /// </summary>
    private bool DebugText;
  }
}
