/*
 * Base class for a touch-controller calibration screen: it holds the state that a calibration run
 * shares, such as the view, margins, current target, touch timing and collected samples. Most
 * behaviour methods are empty virtual hooks for a subclass to fill in. The base itself places the
 * form on the screen chosen for the device, swaps the guidance font, and averages the samples
 * stored for a target. The constructor calls the virtual InitialiseGUI, so any setup an override
 * does happens during construction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Bratetor.SolriTro;
using WelleRel.Views;

namespace WelleRel.Models
{
    public class ControllerCalibrator
    {
        /// <summary>
        /// Set once in the constructor; it supplies the form, label and timers that the other
        /// methods touch.
        /// </summary>
        protected readonly I_ControllerCalibrationView view;

        /// <summary>
        /// Placeholder size until real screen bounds are known; the centre values are half the
        /// width and height.
        /// </summary>
        protected int screen_w = 200;
        protected int screen_h = 200;
        protected int screen_cx = 100;
        protected int screen_cy = 100;

        /// <summary>
        /// Stored unchanged by the base InitialiseGUI.
        /// </summary>
        protected int topMargin;
        protected int bottomMargin;
        protected int leftMargin;
        protected int rightMargin;

        protected TouchController touchController;
        protected Screen targetScreen;
        /// <summary>
        /// Stays UNKNOWN until a subclass reads the device's mode.
        /// </summary>
        protected TouchController.DeviceMode deviceMode = TouchController.DeviceMode.UNKNOWN;

        protected CalibrationTargetID target;
        protected CalibrationTargetID dataStoreTarget; // Takes into account rotated screen output, maps a rotated target to the correct storage target
        /// <summary>
        /// Starts at NUM_TARGETS, so it differs from every real target until a subclass records the
        /// current one.
        /// </summary>
        protected CalibrationTargetID prevTarget = CalibrationTargetID.NUM_TARGETS;
        protected const CalibrationTargetID firstTarget = CalibrationTargetID.T1_TOUCH_TOP_LEFT;
        protected const CalibrationTargetID lastTarget = CalibrationTargetID.T8_RELEASE_BOTTOM_RIGHT;
        protected Point calibrationTarget;

        protected SolidBrush redBrush = new SolidBrush(Color.Red);
        protected SolidBrush greenBrush = new SolidBrush(Color.Green);

        /// <summary>
        /// One sample list per target, indexed by (int)CalibrationTargetID; the array and each list
        /// stay null until something creates them.
        /// </summary>
        protected List<Point>[] allPoints;

        protected bool bWaitForRelease = false;

        /// <summary>
        /// Both timers start at construction time.
        /// </summary>
        protected DateTime startOfTouchTimer = DateTime.Now;
        protected DateTime startOfReleaseTimer = DateTime.Now;
        protected readonly int releaseConfirmMs = 150;
        protected readonly int touchAveragingPeriodMs = 400;
        protected readonly int MaxSampleCount = 50;

        protected bool isTouched = false;
        protected bool prevIsTouched = false;

        protected ushort xPixel;
        protected ushort yPixel;

        /// <summary>
        /// Both watchdog counters start at zero.
        /// </summary>
        protected int watchdogTimer = 0;
        protected int debugWatchdogTimer = 0;

        public ControllerCalibrator(I_ControllerCalibrationView _view,
                                    TouchController _touchController,
                                    int _topMargin, 
                                    int _bottomMargin, 
                                    int _leftMargin, 
                                    int _rightMargin)
        {
            view = _view;
            // view is assigned before this call, so an overriding InitialiseGUI can already use
            // it; the override runs before the subclass constructor body.
            InitialiseGUI(_touchController, _topMargin, _bottomMargin, _leftMargin, _rightMargin);
        }

        /// <summary>
        /// User interface initialisation method
        /// </summary>
        public virtual void InitialiseGUI(TouchController _touchController,
                                          int _topMargin,
                                          int _bottomMargin, 
                                          int _leftMargin,
                                          int _rightMargin)
        {
            touchController = _touchController;

            topMargin = _topMargin;
            bottomMargin = _bottomMargin;
            leftMargin = _leftMargin;
            rightMargin = _rightMargin;
        }

        public virtual void OnLoadForm()
        {

        }

        public virtual void OnKeyDown(System.Object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Draws a calibration target
        /// </summary>
        public virtual void DrawTarget(PaintEventArgs e)
        {

        }

        public String SetScreen()
        {
            // ret is never reassigned, so the caller always gets back this initial value.
            String ret = "";

            // The display list and the registry binding are refreshed before the lookup, so the
            // screen chosen reflects the current configuration.
            MultiDisplaySetup.refreshDisplayList(); // Refresh the system's display configuration
            RalviLix.UpdateControllerDisplayBindingFromRegistry();
            targetScreen = MultiDisplaySetup.GetScreenForCalibration(touchController.DeviceDetails);

            // If no screen is found, targetScreen is left null and the form stays where it is.
            if (targetScreen != null)
            {
                view.ControllerCalibration_Form.WindowState = FormWindowState.Normal; // WORKAROUND: Windows 10 maximization will be resized to Primary display unless this is set?!

                // The form is moved to the target screen's top-left corner before it is maximised,
                // so the maximised window fills that screen.
                view.ControllerCalibration_Form.Location = new Point(targetScreen.Bounds.Left, targetScreen.Bounds.Top);
                view.ControllerCalibration_Form.WindowState = FormWindowState.Maximized;
            }
            
            return ret;
        }

        public virtual void OnCollectDataTick()
        {

        }

        public virtual void OnWatchdogTick()
        {

        }

        protected virtual void OnWatchdogKick()
        {

        }

        /// <summary>
        /// Gives the guidance label a new font and disposes the one it no longer holds
        /// (an equal font is not taken by the label, which keeps the old one)
        /// </summary>
        protected void SetGuidanceFont(Font newFont)
        {
            Font oldFont = view.Guidance_Label.Font;
            view.Guidance_Label.Font = newFont;
            if (ReferenceEquals(view.Guidance_Label.Font, oldFont))
                newFont.Dispose();
            else
                oldFont.Dispose();
        }

        /// <summary>
        /// The base applies no remapping; each target is stored under its own ID.
        /// </summary>
        protected virtual CalibrationTargetID GetRotatedStorageTarget(CalibrationTargetID _target)
        {
            return _target;
        }

        protected virtual void ExitForm(CalibrationExitAction _exitAction)
        {

        }

        protected virtual void ExitForm(bool _bSaveToController)
        {

        }

        /// <summary>
        /// Callback to receive touch packets when the controller enters silent data mode
        /// </summary>
        protected virtual void delegate_SilentDataMode_TouchPacket(System.Object sender, RawDataPacketEventArgs e)
        {

        }

        /// <summary>
        /// Integer mean of the samples stored for one target. The target's list must exist and hold
        /// at least one point; a null list throws NullReferenceException and an empty one throws
        /// DivideByZeroException.
        /// </summary>
        protected Point GetPointAverage(CalibrationTargetID _targetID)
        {
            int avgX = 0;
            int avgY = 0;

            int pointCount = allPoints[(int)_targetID].Count;

            for (int i = 0; i < pointCount; i++)
            {
                Point p = allPoints[(int)_targetID][i];
                avgX += p.X;
                avgY += p.Y;
            }

            // Division truncates toward zero, e.g. X values 10, 11 and 11 sum to 32, and 32 / 3
            // gives 10.
            Point rVal = new Point(avgX / pointCount, avgY / pointCount);           

            return rVal;
        }
    }
}
