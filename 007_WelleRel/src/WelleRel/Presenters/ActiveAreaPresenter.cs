/*
 * Shows and edits a rectangular touch active area defined by four numeric controls, which hold a
 * top-left corner (P1) and a bottom-right corner (P2), each in the range 0 to 4095. The
 * constructor wires the view to the presenter. InitialiseGUI decides whether the tab page appears
 * at all. GetData loads the four corner values from the connected controller into the controls.
 * OnActiveAreaChanged writes an edited value back as a config parameter once it has checked that
 * P2 is not left of or above P1. OnActiveAreaSelected turns a preset name from the list box into
 * corner values, and OnDrawActiveArea paints axes, the scaled rectangle and the P1/P2 labels
 * directly onto the view's panels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Views;

namespace WelleRel.Presenters
{
    /// <summary>
    /// Holds no state besides the view; the touch controller arrives either as a parameter or
    /// through GlobalParameters.controller.
    /// </summary>
    public class ActiveAreaPresenter
    {
        // Initialise Private class instances
        private readonly I_ActiveAreaView view;

        // Constructor
        public ActiveAreaPresenter(I_ActiveAreaView _view)
        {
            view = _view;
            // The view keeps a back-reference so its event handlers can call these presenter
            // methods.
            view.Presenter = this;
        }

        //##############################################################################
        // Public Methods
        //##############################################################################

        /// <summary>
        /// Initialise the GUI elements
        /// </summary>
        /// <param name="_tabControl"></param>
        /// <param name="_tabPage"></param>
        /// <param name="_touchController"></param>
        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage, TouchController _touchController)
        {
            // some controllers DO NOT support this page
            if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXYBC1)
            {
                // Both early returns leave the tab page out of the tab control, so the page stays
                // hidden for this controller type or customization, whatever
                // TouchActiveArea_isSupported reports.
                return;
            }

            // restricted customizations
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
            {
                return;
            }

            if (_touchController.TouchActiveArea_isSupported)
            {
                // This is the only place the page becomes visible, so a controller that reports no
                // active-area support gets no page either.
                _tabControl.TabPages.Add(_tabPage);
            }
        }

        public void OnDrawActiveArea()
        {
            // The axes are drawn on the outer panel, then the rectangle and labels on the inner
            // panel. The labels come after the fill so they sit on top of the green rectangle, and
            // they are placed from the rectangle the fill returns so they line up with its
            // corners.
            ActiveArea_DrawAxes();
            Rectangle rect = ActiveArea_DrawRectangle();
            ActiveArea_DrawPoint("P1", rect);
            ActiveArea_DrawPoint("P2", rect);
        }

        /// <summary>
        /// Turns the list box preset into corner values and pushes them into the four controls; it
        /// sends nothing to the controller itself.
        /// </summary>
        public void OnActiveAreaSelected()
        {
            // With nothing selected no preset applies, so focus moves to the first corner control
            // and the values stay as they are.
            if (view.ActiveAreas_ListBox.SelectedItem == null)
            {
                view.ActiveArea_TL_X_NumericUpDown.Focus();
                return;
            }

            // 4095 is the full-scale corner value used both by these presets and as the divisor in
            // ActiveArea_DrawRectangle, so "Full Sensor" spans (0,0) to (4095,4095).
            int activeAreaWidth = 0x1000 - 1;
            int activeAreaHeight = 0x1000 - 1;

            Point activeArea_TL = new Point(0, 0);
            Point activeArea_BR = new Point(activeAreaWidth, activeAreaHeight);

            // Each half preset moves one coordinate to the midpoint using integer division, where
            // 4095 / 2 = 2047. "Left Half" gives P1 (0,0) and P2 (2047,4095); "Right Half" gives
            // P1 (2047,0) and P2 (4095,4095). A null or unlisted string matches no named case and
            // falls into the default, which yields the full area.
            switch (view.ActiveAreas_ListBox.SelectedItem as string)
            {
                case "Full Sensor":
                default:
                    break;

                case "Left Half":
                    activeArea_BR.X /= 2;
                    break;

                case "Top Half":
                    activeArea_BR.Y /= 2;
                    break;

                case "Right Half":
                    activeArea_TL.X = (activeAreaWidth / 2);
                    break;

                case "Bottom Half":
                    activeArea_TL.Y = (activeAreaHeight / 2);
                    break;
            }

            // Update the relevant numeric up/down controls based on the option selected.
            ChangeActiveArea(view.ActiveArea_TL_X_NumericUpDown, (ushort)activeArea_TL.X);
            // The controls are written one at a time, so between these calls the four controls can
            // briefly hold a mix of old and new corners.
            ChangeActiveArea(view.ActiveArea_TL_Y_NumericUpDown, (ushort)activeArea_TL.Y);
            ChangeActiveArea(view.ActiveArea_BR_X_NumericUpDown, (ushort)activeArea_BR.X);
            ChangeActiveArea(view.ActiveArea_BR_Y_NumericUpDown, (ushort)activeArea_BR.Y);
        }

        /// <summary>
        /// Update the relevant active area parameter in the controller
        /// </summary>
        /// <param name="_control">Control that has been changed (numeric up/down)</param>
        /// <param name="_touchController">Currently selected touch controller</param>
        public void OnActiveAreaChanged(NumericUpDown _control, TouchController _touchController)
        {
            // If the control is disabled do not send the configuration report
            // If P2 is < P1 then the entered value is not valid
            if (_control.Enabled && ActiveAreas_NewValueIsOk())
            {
                // Reached only for an enabled control whose new corners pass the P2-not-before-P1
                // check. 255 means no matching control: if _control is none of the four corner
                // controls, idCode stays 255 and nothing is sent.
                byte idCode = 255;

                if (_control == view.ActiveArea_TL_X_NumericUpDown)
                {
                    // Config parameter IDs are looked up per controller through
                    // GetConfigParamMapping rather than being fixed here.
                    idCode = _touchController.GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_TL_X);
                }
                else if (_control == view.ActiveArea_TL_Y_NumericUpDown)
                {
                    idCode = _touchController.GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y);
                }
                else if (_control == view.ActiveArea_BR_X_NumericUpDown)
                {
                    idCode = _touchController.GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_BR_X);
                }
                else if (_control == view.ActiveArea_BR_Y_NumericUpDown)
                {
                    idCode = _touchController.GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y);
                }

                if (idCode != 255)
                {
                    // The shared pausePolling flag is raised just around the write and cleared
                    // straight after it. The control's decimal value is cast to ushort, which
                    // drops any fraction.
                    GlobalParameters.pausePolling = true;
                    _touchController.SetConfigParam(idCode, (ushort)_control.Value);
                    GlobalParameters.pausePolling = false;
                }
            }
        }

        public void DrawToDisplay()
        {
            // Public entry point that only refreshes the inner panel; GetData calls it after
            // loading new values.
            ActiveArea_DrawDisplay();
        }

        public void OnResizeEnd(bool _bAutoScroll)
        {
            view.PageAutoScroll = _bAutoScroll;
        }

        public CommsDataContainer GetData(CommsDataContainer _dataContainer)
        {
            // Each corner is read by its mapped ID and written into its control.
            // _dataContainer.configParam is overwritten each time, so on return it holds the BR_Y
            // parameter. While a control is disabled, OnActiveAreaChanged and ChangeActiveArea
            // leave it alone.
            if (GlobalParameters.controller.GetTouchController().TouchActiveArea_isSupported)
            {
                _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(GlobalParameters.controller.GetTouchController().GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_TL_X));
                GlobalFunctions.DisableNumericControlAndUpdateValue(view.ActiveArea_TL_X_NumericUpDown, _dataContainer.configParam.Value);

                _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(GlobalParameters.controller.GetTouchController().GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y));
                GlobalFunctions.DisableNumericControlAndUpdateValue(view.ActiveArea_TL_Y_NumericUpDown, _dataContainer.configParam.Value);

                _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(GlobalParameters.controller.GetTouchController().GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_BR_X));
                GlobalFunctions.DisableNumericControlAndUpdateValue(view.ActiveArea_BR_X_NumericUpDown, _dataContainer.configParam.Value);

                _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(GlobalParameters.controller.GetTouchController().GetConfigParamMapping(TouchController.ConfigParamMap.CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y));
                GlobalFunctions.DisableNumericControlAndUpdateValue(view.ActiveArea_BR_Y_NumericUpDown, _dataContainer.configParam.Value);

                DrawToDisplay();
            }

            // When active area is unsupported, the container comes back unchanged and no control
            // is touched.
            return _dataContainer;
        }

        //##############################################################################
        /// Private Methods
        //##############################################################################

        private Rectangle ActiveArea_DrawRectangle()
        {
            Rectangle rect = new Rectangle();
            // CreateGraphics paints directly on the panel, and the drawing is not retained, so the
            // next repaint of the panel erases it. The Graphics object is disposed as soon as the
            // fill is done.
            Graphics formGraphics = view.InnerBezel_Panel.CreateGraphics();

            Point p1 = new Point((int)view.ActiveArea_TL_X_NumericUpDown.Value, (int)view.ActiveArea_TL_Y_NumericUpDown.Value);
            Point p2 = new Point((int)view.ActiveArea_BR_X_NumericUpDown.Value, (int)view.ActiveArea_BR_Y_NumericUpDown.Value);

            int width = view.InnerBezel_Panel.Width;
            int height = view.InnerBezel_Panel.Height;

            // Corners are scaled from 0–4095 to panel pixels with integer math, multiplying first
            // to keep precision. On a 400-pixel-wide panel, X = 2047 gives 2047 * 400 / 4095 =
            // 199, and X = 4095 gives 400, the full width.
            p1.X = (p1.X * width) / 4095;
            p1.Y = (p1.Y * height) / 4095;

            p2.X = (p2.X * width) / 4095;
            p2.Y = (p2.Y * height) / 4095;
            // FromLTRB takes P1 as left/top and P2 as right/bottom, so its width and height are P2
            // minus P1 in pixels.
            rect = Rectangle.FromLTRB(p1.X, p1.Y, p2.X, p2.Y);

            formGraphics.FillRectangle(Brushes.Green, rect);
            formGraphics.Dispose();

            return rect;

        }

        private void ActiveArea_DrawPoint(string _string, Rectangle rect)
        {
            // The P1 label starts at the rectangle's top-left corner; any name other than "P2"
            // keeps that spot.
            PointF point = new PointF(rect.X, rect.Y);
            Font drawtheFont = new Font("Arial Bold", 14);
            Graphics formGraphics = view.InnerBezel_Panel.CreateGraphics();

            switch (_string)
            {
                case "P1":
                default:
                    break;

                case "P2":
                    // "P2" is shifted back by its measured text width and height so that the label
                    // ends exactly at the rectangle's bottom-right corner, inside the fill.
                    point.X = (rect.Right - formGraphics.MeasureString(_string, drawtheFont).Width);
                    point.Y = (rect.Bottom - formGraphics.MeasureString(_string, drawtheFont).Height);
                    break;
            }

            formGraphics.DrawString(_string, drawtheFont, Brushes.Blue, point);
            drawtheFont.Dispose();
            formGraphics.Dispose();
        }

        /// <summary>
        /// Draw the XY axes
        /// </summary>
        private void ActiveArea_DrawAxes()
        {
            // The labels are measured with the same font they are drawn in, so the layout follows
            // the font's real size.
            Graphics formGraphics = view.OuterBezel_Panel.CreateGraphics();

            Font drawtheFont = new Font("Arial", 10);

            // what size is "X" in the current font? how tall is it?
            int sizeOfXString = (int)formGraphics.MeasureString("X", drawtheFont).Width;
            int sizeOfYString = (int)formGraphics.MeasureString("Y", drawtheFont).Width;

            int heightOfXString = (int)formGraphics.MeasureString("X", drawtheFont).Height;
            int heightOfYString = (int)formGraphics.MeasureString("Y", drawtheFont).Height;

            // sizeOfStringAndArrow ends up as the largest of the widths and heights of "X" and
            // "Y". This single offset places the X label to the right of the Y column and the Y
            // label below the X row.
            int sizeOfStringAndArrow = sizeOfXString;

            if (sizeOfYString > sizeOfStringAndArrow)
            {
                sizeOfStringAndArrow = sizeOfYString;
            }

            if (heightOfXString > sizeOfStringAndArrow)
            {
                sizeOfStringAndArrow = heightOfXString;
            }

            if (heightOfYString > sizeOfStringAndArrow)
            {
                sizeOfStringAndArrow = heightOfYString;
            }

            // "X" followed by horizontal line arrow
            formGraphics.DrawString("X", drawtheFont, Brushes.Red, sizeOfStringAndArrow, 0);

            // "Y" followed by vertical line arrow
            formGraphics.DrawString("Y", drawtheFont, Brushes.Red, 0, sizeOfStringAndArrow);

            // vertical and horitontal lines and arrows
            Pen myCap = new Pen(Brushes.Red, 2);
            // The 4-by-4 arrow cap is the end cap, so each line gets its arrowhead at its second
            // point: the X axis points right and the Y axis points down.
            System.Drawing.Drawing2D.AdjustableArrowCap arrow = new System.Drawing.Drawing2D.AdjustableArrowCap(4, 4);
            myCap.CustomEndCap = arrow;

            // X axis
            int startMargin = (sizeOfStringAndArrow + sizeOfXString + 3);
            // Both axes start after the offset plus the width of "X" plus 3 pixels, and both run a
            // fixed 100 pixels. The X line sits at half the height of "X" and the Y line at half
            // the width of "Y".
            int lineLength = 100;
            int endMargin = (startMargin + lineLength);
            Point point1 = new Point(startMargin, heightOfXString / 2);
            Point point2 = new Point(endMargin, heightOfXString / 2);

            formGraphics.DrawLine(myCap, point1, point2);

            // Y axis
            startMargin = (sizeOfStringAndArrow + sizeOfXString + 3);
            endMargin = (startMargin + lineLength);
            point1 = new Point(sizeOfYString / 2, startMargin);
            point2 = new Point(sizeOfYString / 2, endMargin);

            formGraphics.DrawLine(myCap, point1, point2);
            // Every GDI+ object created in this method is disposed before it returns.
            arrow.Dispose();
            myCap.Dispose();
            drawtheFont.Dispose();
            formGraphics.Dispose();

        }

        private void ActiveArea_DrawDisplay()
        {
            // Refresh invalidates the inner panel and repaints it at once, which clears whatever
            // was drawn earlier through CreateGraphics.
            view.InnerBezel_Panel.Refresh();
        }

        private void ChangeActiveArea(NumericUpDown _control, decimal _newValue)
        {
            // If the control is disabled do not change the value
            if (_control.Enabled)
            {
                // if the value is different then update the control
                if (_newValue != _control.Value)
                {
                    // The value is assigned only when the control is enabled and the value
                    // differs. NumericUpDown throws ArgumentOutOfRangeException for a value
                    // outside Minimum..Maximum, so preset values must fit each control's range.
                    _control.Value = _newValue;
                }
            }
        }

        private bool ActiveAreas_NewValueIsOk()
        {
            bool retVal = true;

            // A distance of zero passes, so corners with equal X or equal Y are accepted.
            int distanceX = (int)(view.ActiveArea_BR_X_NumericUpDown.Value - view.ActiveArea_TL_X_NumericUpDown.Value);
            int distanceY = (int)(view.ActiveArea_BR_Y_NumericUpDown.Value - view.ActiveArea_TL_Y_NumericUpDown.Value);

            // if either distance is less than 0 then it is not valid - P2 cannot be to the left of, or above P1
            if (distanceX < 0 || distanceY < 0)
            {
                retVal = false;
                // On failure the user gets a modal error box, the main form is asked to update its
                // GUI, and the edited value is not sent.
                MessageBox.Show("New value is not valid - check that P1.X < P2.X and P1.Y < P2.Y", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalParameters.mainForm.UpdateGUI();
            }
            return retVal;
        }
    }
}
