/*
 * Runs a four-corner touch calibration that stores its result in the touch controller. On load it
 * resets the controller's calibration, switches it to silent raw-data mode and subscribes to raw
 * packets. The packet handler updates the touch state, the raw coordinates and per-corner sample
 * lists. A 100 ms collect timer steps through the touch and release targets and triggers repaints,
 * and the paint handler draws the current target. A one-second watchdog aborts the run if no kick
 * arrives for 20 ticks. ExitForm stops both timers, unsubscribes, and on success writes min/max
 * pairs built from the corner averages before closing the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;
using System.Collections.Generic;

namespace WelleRel.Models
{
    public class OldTouch_Calibration : ControllerCalibrator
    {
        private readonly string newLine = Environment.NewLine;

        public OldTouch_Calibration(WelleRel.Views.I_ControllerCalibrationView _view, TouchController _touchController, int _topMargin, int _bottomMargin, int _leftMargin, int _rightMargin)
            : base(_view, _touchController, _topMargin, _bottomMargin, _leftMargin, _rightMargin)
        {
            Console.WriteLine("Single Touch Controller Calibration");
            // Margins are percentages of the screen and of the 0–4096 controller range, so each
            // one is raised to at least 5.
            if (this.topMargin < 5)
            {
                this.topMargin = 5;
            }
            if (this.bottomMargin < 5)
            {
                this.bottomMargin = 5;
            }
            if (this.leftMargin < 5)
            {
                this.leftMargin = 5;
            }
            if (this.rightMargin < 5)
            {
                this.rightMargin = 5;
            }
        }

        override public void OnLoadForm()
        {
            // Subscribes before silent mode is switched on, so the handler is already attached
            // when raw packets start to arrive.
            touchController.rawDataPacketEvent += delegate_SilentDataMode_TouchPacket;
            touchController.DisableFlashWrite();
            touchController.ResetTouchCalibration();
            touchController.EnableFlashWrite();
            touchController.SetSilentTouchDataMode(true);

            // The sequence always starts at the top-left touch target. The storage slot is mapped
            // through the current screen rotation.
            target = CalibrationTargetID.T1_TOUCH_TOP_LEFT;
            dataStoreTarget = GetRotatedStorageTarget(target);

            // Enabled is set before Interval; from here the collect timer drives the state machine
            // through OnCollectDataTick.
            view.CollectData_Timer.Enabled = true;
            view.CollectData_Timer.Interval = 100;

            // Starts the watchdog at zero so the first target gets the full timeout.
            OnWatchdogKick();
        }

        override public void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Escape aborts through ExitForm(false): timers stop and silent mode is turned off,
            // but nothing is written to the controller.
            if (e.KeyCode == Keys.Escape)
            {
                ExitForm(false);
            }
        }

        //********************************************************************************
        override public void DrawTarget(PaintEventArgs e)
        {
            // Called on each panel paint. It recomputes the target positions from the current
            // screen bounds, so a resolution change is picked up on the next repaint.
            string guidanceText = "";
            Rectangle r = targetScreen.Bounds;
            screen_w = r.Width;
            screen_h = r.Height;
            screen_cx = screen_w / 2;
            screen_cy = screen_h / 2;

            // Positions are integer percentages of the screen size; e.g. width 1920 with left and
            // right margins of 5 gives x = 96 and x = 1824.
            int targetLeftX = (screen_w * leftMargin) / 100;
            int targetRightX = ((screen_w * (100 - rightMargin)) / 100);
            int targetTopY = (screen_h * topMargin) / 100;
            int targetBottomY = (screen_h * (100 - bottomMargin)) / 100;

            int x = 0;
            int y = 0;

            guidanceText = "Touch and hold at the centre of the target";
            view.Guidance_Label.ForeColor = Color.Green;
            bool bDrawGreenTarget = true;

            switch (target)
            {
                case CalibrationTargetID.T1_TOUCH_TOP_LEFT:
                    // Each touch target kicks the watchdog on repaint, so every corner gets its
                    // own timeout window.
                    OnWatchdogKick();
                    x = targetLeftX;
                    y = targetTopY;
                    break;

                case CalibrationTargetID.T3_TOUCH_TOP_RIGHT:
                    OnWatchdogKick();
                    x = targetRightX;
                    y = targetTopY;
                    break;

                case CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT:
                    OnWatchdogKick();
                    x = targetLeftX;
                    y = targetBottomY;
                    break;

                case CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT:
                    OnWatchdogKick();
                    x = targetRightX;
                    y = targetBottomY;
                    break;

                case CalibrationTargetID.T2_RELEASE_TOP_LEFT:
                case CalibrationTargetID.T4_RELEASE_TOP_RIGHT:
                case CalibrationTargetID.T6_RELEASE_BOTTOM_LEFT:
                case CalibrationTargetID.T8_RELEASE_BOTTOM_RIGHT:
                // Release states leave calibrationTarget unchanged, so the red square is drawn
                // where the previous green one was.
                default:
                    guidanceText = "Release the touch";
                    view.Guidance_Label.ForeColor = Color.Red;
                    bDrawGreenTarget = false;
                    break;
            }

            if (bDrawGreenTarget == true)
            {
                calibrationTarget.X = x;
                calibrationTarget.Y = y;
            }

            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            int t_size = 30;
            // Draws a 30-pixel square centred on the target point, e.g. a target at (96, 54) gives
            // a square from (81, 39).
            int left = calibrationTarget.X - (t_size / 2);
            int top = calibrationTarget.Y - (t_size / 2);
            Point p = new Point(calibrationTarget.X, calibrationTarget.Y);
            if (bDrawGreenTarget)
            {
                g.FillRectangle(greenBrush, left, top, t_size, t_size);
            }
            else
            {
                g.FillRectangle(redBrush, left, top, t_size, t_size);
            }

            // Draws four black guide lines across the whole screen at the margin positions; they
            // cross at the four target centres.
            Pen P = new Pen(Color.Black, 1f);
            Point P1 , P2 ;
            P1 = new Point();
            P2 = new Point();

            //Draw Horizontal black lines
            P1 = new Point(0, targetTopY);
            P2 = new Point(screen_w, targetTopY);
            g.DrawLine(P, P1, P2);

            P1 = new Point(0, targetBottomY);
            P2 = new Point(screen_w, targetBottomY);
            g.DrawLine(P, P1, P2);

            //Draw Vertical black lines
            P1 = new Point(targetLeftX, 0);
            P2 = new Point(targetLeftX, screen_h);
            g.DrawLine(P, P1, P2);

            P1 = new Point(targetRightX, 0);
            P2 = new Point(targetRightX, screen_h);
            g.DrawLine(P, P1, P2);
            P.Dispose();

            view.Guidance_Label.Text =
                "On-Board Controller Calibration" + newLine +
                "~~~" + newLine +
                "Calibration data will be saved" + newLine +
                "to the Touch Controller" + newLine +
                "~~~" + newLine +
                guidanceText
                ;

            view.Guidance_Label.Location = new Point(screen_cx - (view.Guidance_Label.Size.Width / 2), screen_cy - (view.Guidance_Label.Size.Height / 2));
            // Integer division then clamping to 10–24 points, e.g. width 1920 gives 60 and becomes
            // 24, width 256 gives 8 and becomes 10.
            float tmp_font_size = screen_w / 32;
            if (tmp_font_size > 24)
            {
                tmp_font_size = 24;
            }
            if (tmp_font_size < 10)
            {
                tmp_font_size = 10;
            }
            SetGuidanceFont(new Font("Segoe UI", tmp_font_size, FontStyle.Bold, GraphicsUnit.Point,((byte)(0))));
        }

        //********************************************************************************
        override public void OnCollectDataTick()
        {
            // The timer stays off while the tick runs and is only re-enabled at the end when
            // calibration is not finished, so ticks cannot overlap.
            view.CollectData_Timer.Enabled = false;

            if (bWaitForRelease)
            {
                // A release counts only once no touch has been reported for releaseConfirmMs. The
                // packet handler resets startOfReleaseTimer on every touched packet.
                if (isTouched == false)
                {
                    TimeSpan ts = DateTime.Now - startOfReleaseTimer;
                    if (ts.TotalMilliseconds >= releaseConfirmMs)
                    {
                        if (target == CalibrationTargetID.T8_RELEASE_BOTTOM_RIGHT)
                        {
                            // The release after the last corner ends the sequence; dataStoreTarget
                            // is not recomputed because no more samples are stored.
                            target = CalibrationTargetID.NUM_TARGETS;
                        }
                        else
                        {
                            target = (CalibrationTargetID)((int)target + 1);
                            dataStoreTarget = GetRotatedStorageTarget(target);
                        }
                        bWaitForRelease = false;
                    }
                }
            }
            else
            {
                if (isTouched == true)
                {
                    // startOfTouchTimer is reset by every untouched packet, so this measures
                    // continuous contact since the touch began.
                    double ts1 = (DateTime.Now - startOfTouchTimer).TotalMilliseconds;
                    if ((ts1 >= touchAveragingPeriodMs))
                    {
                        // After a long enough hold the state moves to the matching release target
                        // and waits for the finger to lift.
                        target = (CalibrationTargetID)((int)target + 1);
                        dataStoreTarget = GetRotatedStorageTarget(target);
                        bWaitForRelease = true;
                    }
                }
            }

            if (target == CalibrationTargetID.NUM_TARGETS)
            {
                ExitForm(true);
            }
            else
            {
                // A repaint is requested only when the target has changed or when
                // debugWatchdogTimer differs from watchdogTimer, which limits paint traffic to
                // about one per change.
                if (target != prevTarget || debugWatchdogTimer != watchdogTimer)
                {
                    view.ControllerCalibration_Panel.Invalidate();//causes a paint event
                    prevTarget = target;
                }
                view.CollectData_Timer.Enabled = true;
            }

        }

        //********************************************************************************
        override public void OnWatchdogTick()
        {
            view.Watchdog_Timer.Enabled = false;
            watchdogTimer++;

            // The interval is 1000 ms, so 20 ticks without a kick is roughly 20 seconds; the run
            // then ends without saving.
            if (watchdogTimer >= 20)
            {
                ExitForm(false);
            }
            else
            {
                view.Watchdog_Timer.Enabled = true;
            }
        }

        //********************************************************************************
        override protected void OnWatchdogKick()
        {
            // The timer is stopped before the count is reset, so a tick cannot land between the
            // reset and the restart.
            view.Watchdog_Timer.Enabled = false;
            view.Watchdog_Timer.Interval = 1000;
            watchdogTimer = 0;
            view.Watchdog_Timer.Enabled = true;
        }

        //********************************************************************************
        override protected CalibrationTargetID GetRotatedStorageTarget(CalibrationTargetID _target)
        {
            // Converts the corner the user sees into the controller corner it is stored under.
            // Release targets and any unlisted target return unchanged.
            CalibrationTargetID ctid = _target;

            switch (DisplayDevices.GetScreenOrientation(targetScreen.DeviceName))
            {
                // At 90 degrees the physical top-right is stored as top-left, e.g. T3 becomes T1
                // and T1 becomes T5.
                case ScreenOrientation.Angle90:
                    switch (_target)
                    {
                        case CalibrationTargetID.T3_TOUCH_TOP_RIGHT:
                            ctid = CalibrationTargetID.T1_TOUCH_TOP_LEFT;
                            break;

                        case CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT:
                            ctid = CalibrationTargetID.T3_TOUCH_TOP_RIGHT;
                            break;

                        case CalibrationTargetID.T1_TOUCH_TOP_LEFT:
                            ctid = CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT;
                            break;

                        case CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT:
                            ctid = CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT;
                            break;

                        default:
                            //empty
                            break;
                    }
                    break;

                // At 180 degrees diagonally opposite corners swap: T1 with T7 and T3 with T5.
                case ScreenOrientation.Angle180:
                    switch (_target)
                    {
                        case CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT:
                            ctid = CalibrationTargetID.T1_TOUCH_TOP_LEFT;
                            break;

                        case CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT:
                            ctid = CalibrationTargetID.T3_TOUCH_TOP_RIGHT;
                            break;

                        case CalibrationTargetID.T3_TOUCH_TOP_RIGHT:
                            ctid = CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT;
                            break;

                        case CalibrationTargetID.T1_TOUCH_TOP_LEFT:
                            ctid = CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT;
                            break;

                        default:
                            //empty
                            break;
                    }
                    break;

                case ScreenOrientation.Angle270:
                    switch (_target)
                    {
                        case CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT:
                            ctid = CalibrationTargetID.T1_TOUCH_TOP_LEFT;
                            break;

                        case CalibrationTargetID.T1_TOUCH_TOP_LEFT:
                            ctid = CalibrationTargetID.T3_TOUCH_TOP_RIGHT;
                            break;

                        case CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT:
                            ctid = CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT;
                            break;

                        case CalibrationTargetID.T3_TOUCH_TOP_RIGHT:
                            ctid = CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT;
                            break;

                        default:
                            //empty
                            break;
                    }
                    break;

                case ScreenOrientation.Angle0:
                default:
                    //Do nothing, return same target
                    break;
            }

            return ctid;
        }

        //********************************************************************************
        override protected void ExitForm(bool _bSaveToController)
        {
            // Both timers stop and the handler is detached first, so no further ticks or packets
            // change state while saving and closing.
            view.CollectData_Timer.Enabled = false;
            view.Watchdog_Timer.Enabled = false;
            touchController.rawDataPacketEvent -= delegate_SilentDataMode_TouchPacket;
            if (_bSaveToController == true)
            {
                Point MinPixel = new Point();
                Point MaxPixel = new Point();

                // Maps the margin percentages onto a 0–4096 range with integer division, e.g. a 5%
                // margin gives min 204 and max 3891.
                MinPixel.X = (4096 * leftMargin) / 100;
                MinPixel.Y = (4096 * topMargin) / 100;
                MaxPixel.X = ((4096 * (100 - rightMargin)) / 100);
                MaxPixel.Y = ((4096 * (100 - bottomMargin)) / 100);

                Point T1 = GetPointAverage(CalibrationTargetID.T1_TOUCH_TOP_LEFT);
                Point T3 = GetPointAverage(CalibrationTargetID.T3_TOUCH_TOP_RIGHT);
                Point T5 = GetPointAverage(CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT);
                Point T7 = GetPointAverage(CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT);

                // The left edge averages the two left corners' X, and the top edge averages the
                // two top corners' Y; the max point does the same for the right and bottom edges.
                Point ControllerMinPixel = new Point((T1.X + T5.X) / 2, (T1.Y + T3.Y) / 2);
                Point ControllerMaxPixel = new Point((T3.X + T7.X) / 2, (T5.Y + T7.Y) / 2);

                // Pairs each 0–4096 position with the averaged raw reading at that position, so
                // the controller can interpolate between the two pairs.
                touchController.SetTouchCalibration(MinPixel, ControllerMinPixel, MaxPixel, ControllerMaxPixel);
            }

            // Silent mode is switched off on both the save and the abort path before the form
            // closes.
            touchController.SetSilentTouchDataMode(false);
            view.ControllerCalibration_Form.Close();
        }

        //********************************************************************************
        override protected void delegate_SilentDataMode_TouchPacket(object sender, RawDataPacketEventArgs e)
        {
            // Packets are ignored unless the controller is in silent touch-data mode.
            if (touchController.rawDataState == TouchController.RawDataState.SilentTouchDataMode)
            {
                bool re = true;
                // Picks the packet layout: the first layout is used unless the controller type is
                // ZXY100, and it is used again if the comms port's HID device check returns true.
                if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                {
                    re = false;
                }
                if (touchController.commsPort.isElvezaHidEtsDevice() == true)
                {
                    re = true;
                }

                if (re == true)
                {
                    // First layout: a touch is the low two status bits both set. Coordinates are
                    // little-endian pairs, e.g. bytes 2–3 of 0x34, 0x12 give x = 0x1234 = 4660.
                    if (((byte)e.DataBuffer[0] & 0x03) == 0x03)
                    {
                        isTouched = true;
                    }
                    else
                    {
                        isTouched = false;
                    }
                    xPixel = e.DataBuffer[3];
                    xPixel *= 256;
                    xPixel += e.DataBuffer[2];
                    yPixel = e.DataBuffer[5];
                    yPixel *= 256;
                    yPixel += e.DataBuffer[4];
                }
                else
                {
                    // Second layout: a touch needs the low three status bits set, and the
                    // coordinate pairs start one byte earlier, at bytes 1–2 and 3–4.
                    if (((byte)e.DataBuffer[0] & 0x07) == 0x07)
                    {
                        isTouched = true;
                    }
                    else
                    {
                        isTouched = false;
                    }
                    xPixel = e.DataBuffer[2];
                    xPixel *= 256;
                    xPixel += e.DataBuffer[1];
                    yPixel = e.DataBuffer[4];
                    yPixel *= 256;
                    yPixel += e.DataBuffer[3];
                }

                // These edges mark when a touch begins or ends; the assignments further down keep
                // moving the timers on every packet.
                if (prevIsTouched == false && isTouched == true)
                {
                    startOfTouchTimer = DateTime.Now;
                }
                else if (prevIsTouched == true && isTouched == false)
                {
                    startOfReleaseTimer = DateTime.Now;
                }

                if (isTouched == true)
                {
                    // Each touched packet pushes the release start forward, so the release delay
                    // counts from the last touched packet.
                    startOfReleaseTimer = DateTime.Now;

                    if (allPoints == null)
                    {
                        // The nine lists are created lazily and indexed by the rotated storage
                        // target, not by the on-screen target.
                        allPoints = new List<Point>[9];
                    }
                    if (allPoints[(int)dataStoreTarget] == null)
                    {
                        allPoints[(int)dataStoreTarget] = new List<Point>();
                    }
                    // Samples are kept only while the target's numeric value is odd; in the other
                    // states the list is created but not added to.
                    if ((int)target % 2 == 1)
                    {
                        allPoints[(int)dataStoreTarget].Add(new Point((int)xPixel, (int)yPixel));
                    }
                    // Adding and then trimming at MaxSampleCount keeps a sliding window of the
                    // newest MaxSampleCount − 1 samples for GetPointAverage.
                    if (allPoints[(int)dataStoreTarget].Count == MaxSampleCount)
                    {
                        allPoints[(int)dataStoreTarget].RemoveAt(0);
                    }
                }
                else
                {
                    startOfTouchTimer = DateTime.Now;
                }

                // Remembers this packet's touch state so the next packet can detect the start or
                // end of a touch.
                prevIsTouched = isTouched;
            }
        }
    }
}
