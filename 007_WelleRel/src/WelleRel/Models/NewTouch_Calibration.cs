using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using WelleRel.Views;
using System.Drawing;
using System.Drawing.Drawing2D;
using Bratetor.SolriTro;
using System.Runtime.CompilerServices;

namespace WelleRel.Models
{
    public class NewTouch_Calibration : ControllerCalibrator
    {
        readonly string calibrationMessage = "On-Board Controller Calibration \n~~~ \nCalibration data is saved \nto the Touch Controller \n~~~ \n'ENTER' - ignore changes to this calibration \n'ESC' - restore default calibration \n~~~ \n"; // Text for the target
        
        private int margin1X;
        private int margin1Y;
        private int margin2X;
        private int margin2Y;
        private int margin3X;
        private int margin3Y;
        private int margin4X;
        private int margin4Y;

        private ushort suggestedLX = 5; // left line X position
        private ushort suggestedLY = 5; // left line Y position
        private ushort suggestedTX = 5; // top line X position
        private ushort suggestedTY = 5; // top line Y position
        private ushort suggestedBX = 5; // bot line X position
        private ushort suggestedBY = 5; // bot line Y position
        private ushort suggestedRX = 5; // right line X position
        private ushort suggestedRY = 5; // right line Y position

        private string LogFileLoc = "Logfiles\\";

        public NewTouch_Calibration(I_ControllerCalibrationView _view,
                                    TouchController _touchController,
                                    int _topMargin,
                                    int _bottomMargin,
                                    int _leftMargin,
                                    int _rightMargin) : base(_view, _touchController, _topMargin, _bottomMargin, _leftMargin, _rightMargin)
        {
            Console.WriteLine("Touch Controller Calibration");
        }

        #region Overrides
        public override void InitialiseGUI(TouchController _touchController,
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

            /* Get suggested margins from the Touch Controller */
            if ( _touchController.touchControllerType == TouchController.TouchControllerType.ZXY500 &&
                 touchController.GetStatusValue(16).Value > 48)
            {
                suggestedLX = touchController.GetStatusValue(48).Value;
                suggestedLY = touchController.GetStatusValue(49).Value;
                suggestedTX = touchController.GetStatusValue(50).Value;
                suggestedTY = touchController.GetStatusValue(51).Value;
                suggestedBX = touchController.GetStatusValue(52).Value;
                suggestedBY = touchController.GetStatusValue(53).Value;
                suggestedRX = touchController.GetStatusValue(54).Value;
                suggestedRY = touchController.GetStatusValue(55).Value;
            }

            if (suggestedLX == 0)
                suggestedLX = 5;
            if (suggestedLY == 0)
                suggestedLY = 5;
            if (suggestedTX == 0)
                suggestedTX = 5;
            if (suggestedTY == 0)
                suggestedTY = 5;
            if (suggestedBX == 0)
                suggestedBX = 5;
            if (suggestedBY == 0)
                suggestedBY = 5;
            if (suggestedRX == 0)
                suggestedRX = 5;
            if (suggestedRY == 0)
                suggestedRY = 5;

            int xWidth = 100 - (leftMargin + rightMargin);
            int yHeight = 100 - (topMargin + bottomMargin);

            SetScreen(); // Ensures we always have a usuable "screen" object ready.

            switch (DisplayDevices.GetScreenOrientation(targetScreen.DeviceName))
            {
                case ScreenOrientation.Angle0:
                    margin1X = leftMargin + (suggestedLX * xWidth / 100);
                    margin1Y = topMargin + (suggestedLY * yHeight / 100);
                    margin2X = rightMargin + (suggestedTX * xWidth / 100);
                    margin2Y = topMargin + (suggestedTY * yHeight / 100);
                    margin3X = leftMargin + (suggestedBX * xWidth / 100);
                    margin3Y = bottomMargin + (suggestedBY * yHeight / 100);
                    margin4X = rightMargin + (suggestedRX * xWidth / 100);
                    margin4Y = bottomMargin + (suggestedRY * yHeight / 100);
                    break;

                case ScreenOrientation.Angle90:
                    margin1X = leftMargin + (suggestedBY * xWidth / 100);
                    margin1Y = topMargin + (suggestedBX * yHeight / 100);
                    margin2X = rightMargin + (suggestedLY * xWidth / 100);
                    margin2Y = topMargin + (suggestedLX * yHeight / 100);
                    margin3X = leftMargin + (suggestedRY * xWidth / 100);
                    margin3Y = bottomMargin + (suggestedRX * yHeight / 100);
                    margin4X = rightMargin + (suggestedTY * xWidth / 100);
                    margin4Y = bottomMargin + (suggestedTX * yHeight / 100);
                    break;

                case ScreenOrientation.Angle180:
                    margin1X = leftMargin + (suggestedRX * xWidth / 100);
                    margin1Y = topMargin + (suggestedRY * yHeight / 100);
                    margin2X = rightMargin + (suggestedBX * xWidth / 100);
                    margin2Y = topMargin + (suggestedBY * yHeight / 100);
                    margin3X = leftMargin + (suggestedTX * xWidth / 100);
                    margin3Y = bottomMargin + (suggestedTY * yHeight / 100);
                    margin4X = rightMargin + (suggestedLX * xWidth / 100);
                    margin4Y = bottomMargin + (suggestedLY * yHeight / 100);
                    break;

                case ScreenOrientation.Angle270:
                    margin1X = leftMargin + (suggestedTY * xWidth / 100);
                    margin1Y = topMargin + (suggestedTX * yHeight / 100);
                    margin2X = rightMargin + (suggestedRY * xWidth / 100);
                    margin2Y = topMargin + (suggestedRX * yHeight / 100);
                    margin3X = leftMargin + (suggestedLY * xWidth / 100);
                    margin3Y = bottomMargin + (suggestedLX * yHeight / 100);
                    margin4X = rightMargin + (suggestedBY * xWidth / 100);
                    margin4Y = bottomMargin + (suggestedBX * yHeight / 100);
                    break;
            }

            // set new margins from suggestedX/Y
            leftMargin = margin1X;
            topMargin = margin2Y;
            bottomMargin = margin3Y;
            rightMargin = margin4X;
        }

        public override void OnLoadForm()
        {
            touchController.rawDataPacketEvent += new TouchController.RawDataPacketEvent(delegate_SilentDataMode_TouchPacket); // Add callback to handle touch packets when we enter silent data mode

            touchController.SaveTouchCalibrationData(); // Save the current calibration settings (which may have been preset by the user)

            touchController.DisableFlashWrite();
            deviceMode = touchController.GetDeviceMode();
            touchController.SetDeviceMode(TouchController.DeviceMode.SINGLE_TOUCH);
            touchController.ResetTouchCalibration();

            touchController.EnableFlashWrite();

            // Put the controller into silent touch data mode for maximum speed sampling
            // For each calibration point, collect some captures and take the average result.  This will produce better calibration results
            touchController.SetSilentTouchDataMode(true);

            target = firstTarget;
            dataStoreTarget = GetRotatedStorageTarget(target);

            view.CollectData_Timer.Enabled = true; // Kick off frequent timer to monitor for sufficent captures to progress on as the next target
            view.CollectData_Timer.Interval = 100;

            OnWatchdogKick(); // Kick off watchdog timer, test shuts down if this is not repeatedly "kicked"
        }

        public override void OnKeyDown(System.Object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    ExitForm(CalibrationExitAction.RESTORE_PREVIOUS_CALIBRATION);
                    break;

                case Keys.Escape:
                    ExitForm(CalibrationExitAction.DONT_DO_ANYTHING);
                    break;
            }
        }

        public override void DrawTarget(PaintEventArgs e)
        {
            string text = "";

            Rectangle bounds = targetScreen.Bounds;
            screen_w = bounds.Width;
            screen_h = bounds.Height;
            screen_cx = screen_w / 2;
            screen_cy = screen_h / 2;

            // left line x and y coordinates
            int c1X = (screen_w * margin1X / 100);
            int c1Y = (screen_h * margin1Y / 100);

            // top line x and y coordinates
            int c2X = (screen_w * (100 - margin2X) / 100);
            int c2Y = (screen_h * (margin2Y) / 100);

            // bottom line x and y coordinates
            int c3X = (screen_w * margin3X / 100);
            int c3Y = (screen_h * (100 - margin3Y) / 100);

            // right line x and y coordinates
            int c4X = (screen_w * (100 - margin4X) / 100);
            int c4Y = (screen_h * (100 - margin4Y) / 100);

            // border x and y coordinates
            int borXMin = (screen_w * leftMargin / 100);
            int borXMax = (screen_w * (100 - rightMargin) / 100);
            int borYMin = (screen_h * topMargin / 100);
            int borYMax = (screen_h * (100 - bottomMargin) / 100);

            int x = 0;
            int y = 0;

            text = "Touch and hold at the centre of the target";
            view.Guidance_Label.ForeColor = Color.Green;
            bool bDrawTarget = true;
            switch (target)
            {
                case CalibrationTargetID.T1_TOUCH_TOP_LEFT:
                    OnWatchdogKick();
                    x = c1X;
                    y = c1Y;
                    break;

                case CalibrationTargetID.T3_TOUCH_TOP_RIGHT:
                    OnWatchdogKick();
                    x = c2X;
                    y = c2Y;
                    break;

                case CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT:
                    OnWatchdogKick();
                    x = c3X;
                    y = c3Y;
                    break;

                case CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT:
                    OnWatchdogKick();
                    x = c4X;
                    y = c4Y;
                    break;

                default:
                    text = "Release the touch";
                    view.Guidance_Label.ForeColor = Color.Red;
                    bDrawTarget = false;
                    break;
            }

            if (bDrawTarget)
            {
                calibrationTarget.X = x;
                calibrationTarget.Y = y;
            }

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            int squareWidth = 30;
            int rectLeft = calibrationTarget.X - squareWidth / 2;
            int rectTop = calibrationTarget.Y - squareWidth / 2;
            Point rectCenter = new Point(calibrationTarget.X, calibrationTarget.Y);

            if (bDrawTarget)
                g.FillRectangle(greenBrush, rectLeft, rectTop, squareWidth, squareWidth);
            else
                g.FillRectangle(redBrush, rectLeft, rectTop, squareWidth, squareWidth);

            Pen drawBlackPen = new Pen(Color.Black, 1);

            Point borTopStart = new Point(0, borYMin);
            Point borTopEnd = new Point(screen_w, borYMin);
            g.DrawLine(drawBlackPen, borTopStart, borTopEnd);

            Point borBotStart = new Point(0, borYMax);
            Point borBotEnd = new Point(screen_w, borYMax);
            g.DrawLine(drawBlackPen, borBotStart, borBotEnd);

            Point borLeftStart = new Point(borXMin, 0);
            Point borLeftEnd = new Point(borXMin, screen_h);
            g.DrawLine(drawBlackPen, borLeftStart, borLeftEnd);

            Point borRightStart = new Point(borXMax, 0);
            Point borRightEnd = new Point(borXMax, screen_h);
            g.DrawLine(drawBlackPen, borRightStart, borRightEnd);
            drawBlackPen.Dispose();

            // display calibration instructions text
            string printText = calibrationMessage;
            view.Guidance_Label.Text = printText + text;
            view.Guidance_Label.Location = new Point(screen_cx - view.Guidance_Label.Size.Width / 2, screen_cy - view.Guidance_Label.Size.Height / 2);

            float fontSize = screen_w / 32;
            if (fontSize > 24.0f)
                fontSize = 24.0f;
            if (fontSize < 10.0f)
                fontSize = 10.0f;

            SetGuidanceFont(new Font("Segoe UI", fontSize, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))));
        }

        public override void OnCollectDataTick()
        {
            view.CollectData_Timer.Enabled = false;

            if (bWaitForRelease)
            {
                if (!isTouched)
                {
                    TimeSpan ts = DateTime.Now - startOfReleaseTimer;

                    if (ts.TotalMilliseconds >= releaseConfirmMs)
                    {
                        if (target == CalibrationTargetID.T8_RELEASE_BOTTOM_RIGHT)
                        {
                            target = CalibrationTargetID.NUM_TARGETS; // This value signals that calibration is complete and the data should now be processed/saved
                        }
                        else
                        {
                            target++;
                            dataStoreTarget = GetRotatedStorageTarget(target);
                        }

                        bWaitForRelease = false;
                    }
                }
            }
            else
            {
                if (isTouched)
                {
                    TimeSpan ts = DateTime.Now - startOfTouchTimer;

                    if (ts.TotalMilliseconds >= touchAveragingPeriodMs)
                    {
                        target++;
                        dataStoreTarget = GetRotatedStorageTarget(target);
                        bWaitForRelease = true;
                    }
                }
            }

            if (target == CalibrationTargetID.NUM_TARGETS)
            {
                // Move on to processing the collected data - end of testing
                ExitForm(CalibrationExitAction.SAVE_NEW_CALIBRATION);
                return;
            }

            if (target != prevTarget)
            {
                // Request the GUI form redraw the target only when we need it to be updated
                // Avoids hammering CPU unecssarily (which uses more power and contributes to touchpoint capture errors)
                view.ControllerCalibration_Panel.Invalidate();
                prevTarget = target;
            }

            view.CollectData_Timer.Enabled = true;
        }

        public override void OnWatchdogTick()
        {
            view.Watchdog_Timer.Enabled = false;
            watchdogTimer++;

            if (watchdogTimer >= 20)
            {
                ExitForm(CalibrationExitAction.RESTORE_PREVIOUS_CALIBRATION);
                return;
            }

            view.Watchdog_Timer.Enabled = true;
        }

        protected override void OnWatchdogKick()
        {
            view.Watchdog_Timer.Enabled = false;
            view.Watchdog_Timer.Interval = 1000;
            watchdogTimer = 0;
            view.Watchdog_Timer.Enabled = true;
        }

        protected override CalibrationTargetID GetRotatedStorageTarget(CalibrationTargetID _target)
        {
            CalibrationTargetID storageTarget = _target;

            switch (DisplayDevices.GetScreenOrientation(targetScreen.DeviceName))
            {
                case ScreenOrientation.Angle90:

                    switch (_target)
                    {
                        case CalibrationTargetID.T1_TOUCH_TOP_LEFT:
                            storageTarget = CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT;
                            break;

                        case CalibrationTargetID.T3_TOUCH_TOP_RIGHT:
                            storageTarget = CalibrationTargetID.T1_TOUCH_TOP_LEFT;
                            break;

                        case CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT:
                            storageTarget = CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT;
                            break;

                        case CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT:
                            storageTarget = CalibrationTargetID.T3_TOUCH_TOP_RIGHT;
                            break;
                    }
                    break;

                case ScreenOrientation.Angle180:

                    switch (_target)
                    {
                        case CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT:
                            storageTarget = CalibrationTargetID.T1_TOUCH_TOP_LEFT;
                            break;

                        case CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT:
                            storageTarget = CalibrationTargetID.T3_TOUCH_TOP_RIGHT;
                            break;

                        case CalibrationTargetID.T3_TOUCH_TOP_RIGHT:
                            storageTarget = CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT;
                            break;

                        case CalibrationTargetID.T1_TOUCH_TOP_LEFT:
                            storageTarget = CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT;
                            break;
                    }
                    break;

                case ScreenOrientation.Angle270:

                    switch (_target)
                    {
                        case CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT:
                            storageTarget = CalibrationTargetID.T1_TOUCH_TOP_LEFT;
                            break;

                        case CalibrationTargetID.T1_TOUCH_TOP_LEFT:
                            storageTarget = CalibrationTargetID.T3_TOUCH_TOP_RIGHT;
                            break;

                        case CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT:
                            storageTarget = CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT;
                            break;

                        case CalibrationTargetID.T3_TOUCH_TOP_RIGHT:
                            storageTarget = CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT;
                            break;
                    }
                    break;
            }

            return storageTarget;
        }

        protected override void ExitForm(CalibrationExitAction _exitAction)
        {
            view.CollectData_Timer.Enabled = false;
            view.Watchdog_Timer.Enabled = false;

            touchController.rawDataPacketEvent -= new TouchController.RawDataPacketEvent(delegate_SilentDataMode_TouchPacket);

            touchController.SetSilentTouchDataMode(false);
            touchController.SetDeviceMode(deviceMode);

            switch (_exitAction)
            {
                case CalibrationExitAction.RESTORE_PREVIOUS_CALIBRATION:
                    // Restore the previously saved calibration data if the user left without storing these results
                    touchController.RestoreSavedTouchCalibrationData();
                    break;

                case CalibrationExitAction.SAVE_NEW_CALIBRATION:

                    // Stored locations for target coordinates (to be written to touch controller) (UL,BR)
                    Point frm_drawntarget_tl = new Point();
                    Point frm_drawntarget_br = new Point();

                    ScreenOrientation screenOrientation = DisplayDevices.GetScreenOrientation(targetScreen.DeviceName);
                    switch (screenOrientation)
                    {
                        case ScreenOrientation.Angle0:
                            /* Convert all user defined percentages into touchscreen areas (units are touchscreen pixels, and touchscreen is always 4096 x 4096) */
                            frm_drawntarget_tl.X = (4096 * leftMargin / 100);
                            frm_drawntarget_tl.Y = (4096 * topMargin / 100);
                            frm_drawntarget_br.X = (4096 * (100 - rightMargin) / 100);
                            frm_drawntarget_br.Y = (4096 * (100 - bottomMargin) / 100);
                            break;

                        case ScreenOrientation.Angle90:
                            frm_drawntarget_tl.X = (4096 * topMargin / 100);
                            frm_drawntarget_tl.Y = (4096 * rightMargin / 100);
                            frm_drawntarget_br.X = (4096 * (100 - bottomMargin) / 100);
                            frm_drawntarget_br.Y = (4096 * (100 - leftMargin) / 100);
                            break;

                        case ScreenOrientation.Angle180:
                            frm_drawntarget_tl.X = (4096 * rightMargin / 100);
                            frm_drawntarget_tl.Y = (4096 * bottomMargin / 100);
                            frm_drawntarget_br.X = (4096 * (100 - leftMargin) / 100);
                            frm_drawntarget_br.Y = (4096 * (100 - topMargin) / 100);
                            break;

                        case ScreenOrientation.Angle270:
                            frm_drawntarget_tl.X = (4096 * bottomMargin / 100);
                            frm_drawntarget_tl.Y = (4096 * leftMargin / 100);
                            frm_drawntarget_br.X = (4096 * (100 - topMargin) / 100);
                            frm_drawntarget_br.Y = (4096 * (100 - rightMargin) / 100);
                            break;
                    }


                    // Calibration measured points for top left, top right, bottom left, and bot right
                    Point mp_continue_tl = GetPointAverage(CalibrationTargetID.T1_TOUCH_TOP_LEFT);
                    Point mp_continue_tr = GetPointAverage(CalibrationTargetID.T3_TOUCH_TOP_RIGHT);
                    Point mp_continue_bl = GetPointAverage(CalibrationTargetID.T5_TOUCH_BOTTOM_LEFT);
                    Point mp_continue_br = GetPointAverage(CalibrationTargetID.T7_TOUCH_BOTTOM_RIGHT);

                    // Store values that have touch release as missing values
                    Point mp_continue_1_4 = new Point();
                    Point mp_continue_2_3 = new Point();

                    mp_continue_1_4 = new Point(mp_continue_tl.X, mp_continue_tr.Y);
                    mp_continue_2_3 = new Point(mp_continue_br.X, mp_continue_bl.Y);

                    switch (screenOrientation)
                    {
                        case ScreenOrientation.Angle0:
                            if (margin1X == margin3X) // Average vertical line of TOP LEFT and BOT LEFT
                                mp_continue_1_4.X = (mp_continue_tl.X + mp_continue_bl.X) / 2; // Average vertical line position of TOP LEFT and BOT LEFT

                            if (margin2X == margin4X) // Average vertical line of TOP RIGHT and BOT RIGHT
                                mp_continue_2_3.X = (mp_continue_tr.X + mp_continue_br.X) / 2; // Average vertical line position of TOP RIGHT and BOT RIGHT

                            if (margin1Y == margin2Y) // Average horzontal of TOP LEFT and TOP RIGHT
                                mp_continue_1_4.Y = (mp_continue_tl.Y + mp_continue_tr.Y) / 2; // Average horzontal line position of TOP LEFT and TOP RIGHT

                            if (margin3Y == margin4Y) // Average horzontal of BOT LEFT and BOT RIGHT
                                mp_continue_2_3.Y = (mp_continue_bl.Y + mp_continue_br.Y) / 2; // Average horzontal line position of BOT LEFT and BOT RIGHT
                            break;

                        case ScreenOrientation.Angle90:
                            if (margin1Y == margin2Y) // Average horzizontal of TOP LEFT and BOT LEFT
                                mp_continue_1_4.X = (mp_continue_tl.X + mp_continue_bl.X) / 2; // Average vertical line position of TOP LEFT and BOT LEFT

                            if (margin3Y == margin4Y) // Average horzizontal of TOP RIGHT and BOT RIGHT
                                mp_continue_2_3.X = (mp_continue_tr.X + mp_continue_br.X) / 2; // Average vertical line position of TOP RIGHT and BOT RIGHT

                            if (margin2X == margin4X) // Average vertical line of TOP LEFT and TOP RIGHT
                                mp_continue_1_4.Y = (mp_continue_tl.Y + mp_continue_tr.Y) / 2; // Average horzontal line position of TOP LEFT and TOP RIGHT

                            if (margin1X == margin3X) // Average vertical line of BOT LEFT and BOT RIGHT
                                mp_continue_2_3.Y = (mp_continue_bl.Y + mp_continue_br.Y) / 2; // Average horzontal line position of BOT LEFT and BOT RIGHT
                            break;

                        case ScreenOrientation.Angle180:
                            if (margin2X == margin4X) // Average vertical line of TOP LEFT and BOT LEFT
                                mp_continue_1_4.X = (mp_continue_tl.X + mp_continue_bl.X) / 2; // Average vertical line position of TOP LEFT and BOT LEFT

                            if (margin1X == margin3X) // Average vertical line of TOP RIGHT and BOT RIGHT
                                mp_continue_2_3.X = (mp_continue_tr.X + mp_continue_br.X) / 2; // Average vertical line position of TOP RIGHT and BOT RIGHT

                            if (margin3Y == margin4Y) // Average horzizontal of TOP LEFT and TOP RIGHT
                                mp_continue_1_4.Y = (mp_continue_tl.Y + mp_continue_tr.Y) / 2; // Average horzontal line position of TOP LEFT and TOP RIGHT

                            if (margin1Y == margin2Y) // Average horzizontal of BOT LEFT and BOT RIGHT
                                mp_continue_2_3.Y = (mp_continue_bl.Y + mp_continue_br.Y) / 2; // Average horzontal line position of BOT LEFT and BOT RIGHT
                            break;

                        case ScreenOrientation.Angle270:
                            if (margin3Y == margin4Y) // Average horzizontal of TOP LEFT and BOT LEFT
                                mp_continue_1_4.X = (mp_continue_tl.X + mp_continue_bl.X) / 2; // Average vertical line position of TOP LEFT and BOT LEFT

                            if (margin1Y == margin2Y) // Average horzizontal of TOP RIGHT and BOT RIGHT
                                mp_continue_2_3.X = (mp_continue_tr.X + mp_continue_br.X) / 2; // Average vertical line position of TOP RIGHT and BOT RIGHT

                            if (margin1X == margin3X) // Average vertical line of TOP LEFT and TOP RIGHT
                                mp_continue_1_4.Y = (mp_continue_tl.Y + mp_continue_tr.Y) / 2; // Average horzontal line position of TOP LEFT and TOP RIGHT

                            if (margin2X == margin4X) // Average vertical line of BOT LEFT and BOT RIGHT
                                mp_continue_2_3.Y = (mp_continue_bl.Y + mp_continue_br.Y) / 2; // Average horzontal line position of BOT LEFT and BOT RIGHT
                            break;
                    }
                    touchController.SetTouchCalibration(frm_drawntarget_tl, mp_continue_1_4, frm_drawntarget_br, mp_continue_2_3); // Save to the touch controller
                    
                    break;
            }

            view.ControllerCalibration_Form.Close(); // Close the diagnostic test form
        }

        protected override void delegate_SilentDataMode_TouchPacket(System.Object sender, RawDataPacketEventArgs e)
        {          
            if (touchController.rawDataState == TouchController.RawDataState.SilentTouchDataMode)
            {
                bool bAllow8BitPenTip = true;

                if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                {
                    // We know that a ZXY100 controller shipped with Serial dll builds did not support extraction of pen tip data in the payload.
                    // The original workaround was to auto-detect this but it was found that ZXY100 on-board controllers may be connected via
                    // USB DLL builds, (which do support retrieving pen tip data).
                    bAllow8BitPenTip = false;
                }

                if (touchController.commsPort.isElvezaHidEtsDevice())
                {
                    bAllow8BitPenTip = true;
                }

                if (bAllow8BitPenTip)
                {
                    if ((e.DataBuffer[0] & 0x03) == 0x03)
                        isTouched = true;
                    else
                        isTouched = false;

                    xPixel = e.DataBuffer[3];
                    xPixel *= 256;
                    xPixel += e.DataBuffer[2];
                    yPixel = e.DataBuffer[5];
                    yPixel *= 256;
                    yPixel += e.DataBuffer[4];
                }
                else
                {
                    if ((e.DataBuffer[0] & 0x07) == 0x07)
                        isTouched = true;
                    else
                        isTouched = false;

                    xPixel = e.DataBuffer[2];
                    xPixel *= 256;
                    xPixel += e.DataBuffer[1];
                    yPixel = e.DataBuffer[4];
                    yPixel *= 256;
                    yPixel += e.DataBuffer[3];
                }

                if (!prevIsTouched && isTouched)
                {
                    startOfTouchTimer = DateTime.Now;
                }
                else if (prevIsTouched && !isTouched)
                {
                    startOfReleaseTimer = DateTime.Now;
                }

                if (isTouched)
                {
                    startOfReleaseTimer = DateTime.Now; // Keep the most recent timer start point to start measure release confirmation timeout from

                    // Storage system starts from T1, zero index is simply never used
                    if (allPoints == null)
                        allPoints = new List<Point>[9];  // T0, T1, T2, T3, T4, T5, T6, T7, T8.  We keep a storage location for every target even though we only collect one on-board side of the controller
                    if (allPoints[(int)dataStoreTarget] == null)
                        allPoints[(int)dataStoreTarget] = new List<Point>();

                    if (((int)target % 2) == 1) // All target locations are odd values, don't record touchPoints while waiting for the user to release
                        allPoints[(int)dataStoreTarget].Add(new Point(xPixel, yPixel));

                    if (allPoints[(int)dataStoreTarget].Count == MaxSampleCount)
                        allPoints[(int)dataStoreTarget].RemoveAt(0);
                }
                else
                {
                    startOfTouchTimer = DateTime.Now;  // Keep the most recent timer start point to start measure touch length of time from
                }

                prevIsTouched = isTouched;
            }
        }

        private void WriteCalibrationDebugLog(Point _tlTarget,
                                              Point _brTarget,
                                              Point _tlMP,
                                              Point _trMP,
                                              Point _blMP,
                                              Point _brMP)
        {
            DateTime currentDateTime = DateTime.Now;
            string fileName = DisplayDevices.GetScreenOrientation(targetScreen.DeviceName).ToString() + "-CalibrationLog.txt";

            // Delete the file if it exists.
            if (File.Exists(LogFileLoc + fileName))
            {
                File.Delete(LogFileLoc + fileName);
            }

            using (StreamWriter sw = new StreamWriter(LogFileLoc + fileName))
            {
                sw.WriteLine("Calibration Results Log [" + currentDateTime.ToString() + "]");
                sw.WriteLine("Screen Orientation: " + DisplayDevices.GetScreenOrientation(targetScreen.DeviceName).ToString());
                sw.WriteLine("");
                sw.WriteLine("Top Left Target\t\tX: " + _tlTarget.X.ToString() + " Y: " + _tlTarget.Y.ToString());
                sw.WriteLine("Bottom Right Target\tX: " + _brTarget.X.ToString() + " Y: " + _brTarget.Y.ToString());
                sw.WriteLine("");
                sw.WriteLine("Top Left Measured Point\t\tX: " + _tlMP.X.ToString() + " Y: " + _tlMP.Y.ToString());
                sw.WriteLine("Top Right Measured Point\tX: " + _trMP.X.ToString() + " Y: " + _trMP.Y.ToString());
                sw.WriteLine("Bottom Left Measured Point\tX: " + _blMP.X.ToString() + " Y: " + _blMP.Y.ToString());
                sw.WriteLine("Bottom Right Measured Point\tX: " + _brMP.X.ToString() + " Y: " + _brMP.Y.ToString());
                sw.WriteLine("");

                int index = 0;
                foreach (List<Point> points in allPoints)
                {
                    sw.WriteLine(((CalibrationTargetID)index).ToString() + ": ");

                    if (points != null && points.Count > 0)
                    {
                        foreach (Point p in points)
                        {
                            sw.WriteLine("Recorded Point\tX:" + p.X.ToString() + " Y: " + p.Y.ToString());
                        }
                    }

                    sw.WriteLine("");

                    index++;
                }
            }
        }
        #endregion
    }
}
