using System;
using System.Windows.Forms;
using System.Drawing;

using Bratetor.SolriTro;

using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class RawDataPresenter
    {
        private readonly I_RawDataView view;

        // Pointer to Cell Display Functionality
        private CellDisplay cellDisplay;

        // Pointer to Screen Functionality
        private Screen TargetScreen;

        // Pointer to Touch Controller Functionality
        private TouchController touchController;

        // Pointer to Wire Level Display Functionality
        private WireLevelDisplay wireLevelDisplay;

        // Hold the X and Y inversion status
        private bool invertX = false;
        private bool invertY = false;
        private bool swapXY = false;

        // Controller Wire Details
        private static ushort NUM_COLUMNS_MAX = 1600; // Max columns for static data buffer
        private static ushort NUM_ROWS_MAX = 960; // Max rows for static data buffer 
        private ushort connectedWireXFirst; // Connected X wires
        private ushort connectedWireXLast;
        private ushort connectedWireYFirst; // Connected Y wires
        private ushort connectedWireYLast;

        // Raw Data Arrays
        private ushort[,] MyDataBuffer = new ushort[NUM_ROWS_MAX, NUM_COLUMNS_MAX]; // Stores all data read from touch controller
        private ushort[] ui16XWireValues;
        private ushort[] ui16YWireValues;

        // for decoding the 256 modulo returned by certain controllers
        private int lastColumnIndex = 0;
        private int lastB0 = 0;
        private int lastRowIndex = 0;
        private int lastB1 = 0;
        private int lastMostRecentColumnIndex = -1;

        private int columnIndex;
        private int rowIndex;
        private int NumCells;

        // For Cleaned Screen
        private int totalNumCells = 0;
        private int cleanedCellsCounter = 0;
        private ushort[,] cleanedCellsArray = new ushort[1, 1];

        // Auto close
        private bool autoClose = false;

        /// <summary>
        /// Raw Data Presenter Constructor To Take Parameters From Controller
        /// </summary>
        public RawDataPresenter(I_RawDataView _view, TouchController _newTouchController, bool _newInvertX, bool _newInvertY, bool _newSwapXY, bool _autoClose)
        {

            this.view = _view;
            this.view.Presenter = this;

            InitialiseGUI(_newTouchController, _newInvertX, _newInvertY, _newSwapXY, _autoClose);
        }

        public void InitialiseGUI(TouchController _newTouchController, bool _newInvertX, bool _newInvertY, bool _newSwapXY, bool _autoClose)
        {
            touchController = _newTouchController;
            invertX = _newInvertX;
            invertY = _newInvertY;
            swapXY = _newSwapXY;
            autoClose = _autoClose;
        }

        private void SetDisplayRotation()
        {
            if (touchController != null)
            {
                switch (touchController.touchControllerType)
                {
                    case TouchController.TouchControllerType.ZXY100:
                    case TouchController.TouchControllerType.ZXY110:
                        if (wireLevelDisplay != null)
                        {
                            ScreenOrientation temp_ScreenOrientation = SystemInformation.ScreenOrientation;
                            if (Screen.AllScreens.Length > 1)
                            {
                                string monitorName = GetDisplayName(touchController);
                                if (monitorName != null)
                                {
                                    temp_ScreenOrientation = Bratetor.SolriTro.DisplayDevices.GetScreenOrientation(monitorName);
                                }
                            }
                            wireLevelDisplay.Rotate = temp_ScreenOrientation;
                        }
                        break;

                    case TouchController.TouchControllerType.ZXY150:
                    case TouchController.TouchControllerType.ZXY200:
                    case TouchController.TouchControllerType.ZXY300:
                    case TouchController.TouchControllerType.ZXY500:
                        if (cellDisplay != null)
                        {
                            ScreenOrientation temp_ScreenOrientation = SystemInformation.ScreenOrientation;
                            if (Screen.AllScreens.Length > 1)
                            {
                                string monitorName = GetDisplayName(touchController);
                                if (monitorName != null)
                                {
                                    temp_ScreenOrientation = Bratetor.SolriTro.DisplayDevices.GetScreenOrientation(monitorName);
                                }
                            }
                            cellDisplay.Rotate = temp_ScreenOrientation;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Method to get the name of the display assigned to the controller
        /// </summary>
        /// <param name="_touchController"></param>
        /// <returns></returns>
        private string GetDisplayName(TouchController _touchController)
        {
            string deviceKey = RalviLix.GetControllerUniqueKey(_touchController.DeviceDetails);
            string adapter = RalviLix.GetDisplayByController(deviceKey);
            if (adapter != null)
            {
                string displayKey = DisplayDevices.GetDisplayUniqueKey(adapter);
                if (displayKey != null)
                {
                    string monitorName = MultiDisplaySetup.GetDisplayNameByKey(displayKey);
                    return monitorName;
                }
            }
            return null;
        }

        /// <summary>
        /// Method to place the form maximised on the given screen
        /// </summary>
        /// <param name="_thisScreen"></param>
        internal void SetScreen(Screen _thisScreen)
        {
            TargetScreen = _thisScreen;
            view.RawData_Form.Location = new Point(TargetScreen.Bounds.Left, TargetScreen.Bounds.Top);
            view.RawData_Form.WindowState = FormWindowState.Maximized;
        }


        /// <summary>
        /// Event Handler when Form Receives Keyup, this will escape and close the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                view.RawData_Form.Close();
            }
        }

        /// <summary>
        /// Event Handler when Mouse Click on the Thumb Image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnData_MouseClick(object sender, MouseEventArgs e)
        {
            cellDisplay.DisplayCellToolTip(e.Location);
        }

        public void OnLoadRawData(object sender, EventArgs e)
        {
            InitialiseGUI(touchController);

            // Set raw data mode
            touchController.SetRawDataMode(true);

            // Trigger the resize method to setup the appearance on loading of the form
            OnResize(this, new EventArgs());

            // Close if auto close parameter set to true
            if(autoClose)
            {
                view.RawData_Form.Close();
            }
        }


        public void OnCloseRawData(object sender, FormClosingEventArgs e)
        {

            if (touchController.commsPort != null)
            {
                // remove the event handler for raw data reports
                touchController.SetRawDataMode(false);
            }

            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    touchController.zxy100RawDataEvent -= new TouchController.ZXY100RawDataEvent(delegate_ZXY100_TouchController_RawDataPacket);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    touchController.rawDataPacketEvent -= new TouchController.RawDataPacketEvent(delegate_ZXY110_TouchController_RawDataPacket);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    touchController.rawDataPacketEvent -= new TouchController.RawDataPacketEvent(delegate_MT_TouchController_RawDataPacket);
                    break;
            }
        }

        public void OnResize(object sender, EventArgs e)
        {
            if (touchController != null)
            {
                switch (touchController.touchControllerType)
                {
                    case TouchController.TouchControllerType.ZXY100:
                    case TouchController.TouchControllerType.ZXY110:
                        if (wireLevelDisplay != null)
                        {
                            SetDisplayRotation();

                            int width = view.RawData_Form.Width;
                            if (width > view.RawData_Form.Height)
                            {
                                width = view.RawData_Form.Height;
                            }
                            view.TestSensor_Panel.Size = new Size(width, width);

                            int xCoord = (view.RawData_Form.Width - view.TestSensor_Panel.Width) / 2;
                            int yCoord = (view.RawData_Form.Height - view.TestSensor_Panel.Height) / 2;

                            view.TestSensor_Panel.Location = new Point(xCoord, yCoord);

                            wireLevelDisplay.RecalculateWirePositions();
                        }
                        break;
                    case TouchController.TouchControllerType.ZXY150:
                    case TouchController.TouchControllerType.ZXY200:
                    case TouchController.TouchControllerType.ZXY300:
                    case TouchController.TouchControllerType.ZXY500:
                        if (cellDisplay != null)
                        {
                            SetDisplayRotation();

                            double cellsWidth = (double)view.TestSensor_Panel.Width / cellDisplay.numDisplayColumns;
                            cellsWidth = Math.Floor(cellsWidth);

                            cellDisplay.Width = (int)cellsWidth * cellDisplay.numDisplayColumns;

                            double cellsHeight = (double)view.TestSensor_Panel.Height / cellDisplay.numDisplayRows;
                            cellsHeight = Math.Floor(cellsHeight);
                            cellDisplay.Height = (int)cellsHeight * cellDisplay.numDisplayRows;

                            int xCoord = (view.TestSensor_Panel.Width - cellDisplay.Width) / 2;
                            int yCoord = (view.TestSensor_Panel.Height - cellDisplay.Height) / 2;

                            view.TestSensor_Panel.BackColor = System.Drawing.Color.Gray;
                            cellDisplay.Location = new Point(xCoord, yCoord);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Event Handler to Get Raw Data Response from ZXY100
        /// </summary>
        private void delegate_ZXY100_TouchController_RawDataPacket(object sender, ZXY100RawDataEventArgs e)
        {
            wireLevelDisplay.FPS = e.zxy100RawData.FPS;
            wireLevelDisplay.UpdateWireLevelsGraphic(e.zxy100RawData.XWires, e.zxy100RawData.YWires);
        }

        /// <summary>
        /// Event Handler to Get Raw Data Response from ZXY110
        /// </summary>
        private void delegate_ZXY110_TouchController_RawDataPacket(object sender, RawDataPacketEventArgs e)
        {
            byte n;             // number of wires levels in current packet
            bool bPktOk = false;
            const int cWL = 2;
            byte[] pktByteArray;

            // -- Perform a minimum check of the incoming data
            // the first byte identifies the packet sequence up to a max of 5
            n = e.DataBuffer[0];
            if (n <= 4)
            {
                bPktOk = true;
                pktByteArray = e.DataBuffer;
            }
            else
            {
                bPktOk = false;
                pktByteArray = null;
            }

            if (bPktOk)
            {
                if (ui16XWireValues == null)
                {
                    ui16XWireValues = new ushort[touchController.NumberOfWiresX];
                }
                if (ui16YWireValues == null)
                {
                    ui16YWireValues = new ushort[touchController.NumberOfWiresY];
                }
                int i = 0;
                n = pktByteArray[i++];
                int num = (62 / cWL);  // number of wires per packet has been changed to 31 from 64
                             // firmaware up to 2.14.2 has an error with wire count in last command! therefore use fixed value.

                wireLevelDisplay.Visible = true;

                for (int j = n * num, w = 0; w < num && j < (touchController.NumberOfWiresX + touchController.NumberOfWiresY); w++, j++)
                {
                    int lo = pktByteArray[i++];
                    ushort wireValue = (ushort)((pktByteArray[i++] << 8) + lo);
                    if (j < touchController.NumberOfWiresX)
                        ui16XWireValues[j] = wireValue;
                    else
                        ui16YWireValues[j - touchController.NumberOfWiresX] = wireValue;
                }

                wireLevelDisplay.UpdateWireLevelsGraphic(ui16XWireValues, ui16YWireValues);
            }
        }

        ///<summary>
        ///This is Event Handle for MultiTouch 150,200,300,500
        ///</summary>
        private void delegate_MT_TouchController_RawDataPacket(object sender, RawDataPacketEventArgs e)
        {
            //check that we're still in raw data mode, event may have been raised due to race conditions
            if (touchController.rawDataState == TouchController.RawDataState.RawDataMode)
            {
                try
                {
                    UpdateDataBuffer(e);
                    RepaintCells();

                    // Check if sensor is CleanedSparePart
                    if (Customizations.thisCustomization == Customizations.CustomizationOptions.BRATETOR_SPARE && (cleanedCellsCounter > 0 && cleanedCellsCounter >= totalNumCells))
                    {
                        cellDisplay.Refresh();
                        System.Threading.Thread.Sleep(3000);
                        view.RawData_Form.Close();
                    }
                }
                catch (StackOverflowException SOEx)
                {
                    Console.WriteLine(SOEx);
                }
                catch (Exception)
                {
                    RepaintCells();
                }
            }
        }

        // Repaints the heat map on the window's thread, not this reader's; one repaint waits at a time, so packets that
        // come faster than the window paints do not pile up in its message queue
        private volatile bool repaintWaiting;
        private void RepaintCells()
        {
            if (repaintWaiting || !cellDisplay.IsHandleCreated) return;
            repaintWaiting = true;
            cellDisplay.BeginInvoke((MethodInvoker)delegate { cellDisplay.Refresh(); repaintWaiting = false; });
        }

        /// <summary>
        /// Method to handle 256 modulo on certain controllers
        /// </summary>
        /// <param name="_b0"></param>
        /// <returns></returns>
        private int sanitisedColumnIndex(byte _b0)
        {
            int sanitisedNumber;
            if (touchController.NumberOfWiresX <= 256)
            {
                sanitisedNumber = (int)_b0;
            }
            else
            {
                // current packet quadrant the same as the last
                if (_b0 >= lastB0)
                {
                    // - value will have rolled over by levels past the last index value
                    sanitisedNumber = lastColumnIndex + (_b0 - lastB0);
                }
                else
                {
                    // - corner case!  Rolling value greater than max 252 aka 3/4 of 256
                    int diff = lastB0 - _b0;
                    if (diff > 252)
                    {
                        sanitisedNumber = lastColumnIndex + (256 - diff);
                    }
                    else
                    {
                        // its rolled over and gone < 252 without issue
                        sanitisedNumber = (int)_b0;
                    }
                }
                if (sanitisedNumber >= touchController.NumberOfWiresX)
                {
                    // reset this to the current value which will fail anyway, and be caught later in the method, with an error being thrown.
                    sanitisedNumber = (int)_b0;
                }
            }

            lastB0 = _b0;
            lastColumnIndex = sanitisedNumber;
            return sanitisedNumber;
        }

        ///<summary>
        ///Method to handle 256 modulo on certain controllers
        ///</summary>
        ///<param name="_b1"></param>
        ///<returns></returns>
        private int sanitisedRowIndex(byte _b1)
        {
            int thisCurrentColumnValue = lastColumnIndex;
            int sanitisedNumber;
            if (touchController.NumberOfWiresY <= 256)
            {
                sanitisedNumber = (int)_b1;
            }
            else
            {
                // new column pair - reset B1 to 0 again
                if (thisCurrentColumnValue == lastMostRecentColumnIndex)
                {
                    // current packet quadrant the same as the last
                    if (_b1 >= lastB1)
                    {
                        // - value will have rolled over by levels past the last index value
                        sanitisedNumber = lastRowIndex + (_b1 - lastB1);
                    }
                    else
                    {
                        // - corner case!  Rolling value greater than max 252 aka 3/4 of 256
                        int diff = lastB1 - _b1;
                        sanitisedNumber = lastRowIndex + (256 - diff);
                    }
                }
                else
                {
                    sanitisedNumber = (int)_b1;
                }
                if (sanitisedNumber >= touchController.NumberOfWiresY)
                {
                    // reset this to the current value which will fail anyway, and be caught later in the method, with an error being thrown.
                    sanitisedNumber = (int)_b1;
                }
            }

            lastB1 = _b1;
            lastRowIndex = sanitisedNumber;
            lastMostRecentColumnIndex = thisCurrentColumnValue;
            return sanitisedNumber;
        }

        /// <summary>
        /// Method to Update Data Buffer
        /// </summary>
        /// <param name="_b"></param>
        private void UpdateDataBuffer(RawDataPacketEventArgs _b)
        {
            // Check if sensor is CleanedSparePart
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.BRATETOR_SPARE)
            {
                if (cleanedCellsArray.Length == 1)
                {
                    totalNumCells = touchController.NumberOfWiresY * touchController.NumberOfWiresX;
                    cleanedCellsArray = new ushort[touchController.NumberOfWiresY, touchController.NumberOfWiresX];

                    // Mark all cells trans count as dirty
                    for (int j = 0; j < touchController.NumberOfWiresY; j++)
                    {
                        for (int i = 0; i < touchController.NumberOfWiresX; i++)
                        {
                            cleanedCellsArray[j, i] = 255;
                        }
                    }

                    cleanedCellsCounter = 0;
                }
            }

            if (_b.DataBuffer[0] == 255 && _b.DataBuffer[1] == 255)
            {
                //DISCARD
            }
            else
            {
                columnIndex = sanitisedColumnIndex(_b.DataBuffer[0]);
                rowIndex = sanitisedRowIndex(_b.DataBuffer[1]);
                NumCells = (int)(_b.DataBuffer[2]);

                if (columnIndex >= touchController.NumberOfWiresX)
                {
                    throw new Exception("Buffer[0] out of range: " + columnIndex);
                }
                if (rowIndex >= touchController.NumberOfWiresY)
                {
                    throw new Exception("Buffer[1] out of range: " + rowIndex);
                }
                if (NumCells > (_b.DataBuffer.Length - 3))
                {
                    throw new Exception("Buffer[2] out of range: " + NumCells);
                }

                //lock the buffer for all its accesses in this section
                lock (MyDataBuffer)
                {
                    for (int i = 3; i < NumCells + 3; i++)
                    {
                        MyDataBuffer[rowIndex, columnIndex] = _b.DataBuffer[i];

                        // Check if sensor is CleanedSparePart
                        if (Customizations.thisCustomization == Customizations.CustomizationOptions.BRATETOR_SPARE)
                        {
                            cleanedCellsArray[rowIndex, columnIndex] = MyDataBuffer[rowIndex, columnIndex];
                        }

                        rowIndex++;
                        if (rowIndex >= touchController.NumberOfWiresY)
                        {
                            columnIndex++;
                            rowIndex = 0;
                        }
                        if (columnIndex >= touchController.NumberOfWiresX)
                        {
                            columnIndex = 0;
                        }
                    }

                    // Check number of clean cells
                    // Check if sensor is CleanedSparePart
                    if (Customizations.thisCustomization == Customizations.CustomizationOptions.BRATETOR_SPARE)
                    {
                        cleanedCellsCounter = 0;
                        foreach (UInt16 element in cleanedCellsArray)
                        {
                            if (element == 0)
                            {
                                cleanedCellsCounter += 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to Setup Raw Data Form GUI
        /// </summary>
        public void InitialiseGUI(TouchController _touchController)
        {
            switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    ZXY100_GUI_Setup(_touchController);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    ZXY110_GUI_Setup(_touchController);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                    ZXY150_GUI_Setup();
                    break;
                case TouchController.TouchControllerType.ZXY200:
                    ZXY200_GUI_Setup();
                    break;
                case TouchController.TouchControllerType.ZXY300:
                    ZXY300_GUI_Setup();
                    break;
                case TouchController.TouchControllerType.ZXY500:
                    ZXY500_GUI_Setup();
                    break;
                default:
                    Default_GUI_Setup();
                    break;
            }
        }

        /// <summary>
        /// Setup For Default
        /// </summary>
        private void Default_GUI_Setup()
        {
        }

        /// <summary>
        /// Coding to Setup GUI for ZXY100
        /// </summary>
        private void ZXY100_GUI_Setup(TouchController _touchController)
        {

            wireLevelDisplay = new WireLevelDisplay(_touchController.NumberOfWiresX, _touchController.NumberOfWiresY);
            wireLevelDisplay.AdjustGraphData = false;
            wireLevelDisplay.BackColor = System.Drawing.Color.White;
            wireLevelDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            wireLevelDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            wireLevelDisplay.Location = new System.Drawing.Point(0, 0);
            wireLevelDisplay.LowerThreshold = _touchController.LowerThreshold;
            wireLevelDisplay.LowerThresholdColor = System.Drawing.Color.DodgerBlue;
            wireLevelDisplay.Name = "wireLevelDisplay";
            wireLevelDisplay.PressureHistoryColor = System.Drawing.Color.PaleGreen;
            wireLevelDisplay.PressureHistoryLength = 0;
            wireLevelDisplay.Size = new System.Drawing.Size(320, 240);
            wireLevelDisplay.ThresholdLineThickness = 1;
            wireLevelDisplay.ToggleThresholdBolding = true;
            wireLevelDisplay.UpperThreshold = _touchController.UpperThreshold;
            wireLevelDisplay.UpperThresholdColor = System.Drawing.Color.Red;
            wireLevelDisplay.WirePositionsHorizontal = Bratetor.SolriTro.WireLevelDisplay.HorizontalWiresPosition.Left; ;
            wireLevelDisplay.WirePositionsVertical = Bratetor.SolriTro.WireLevelDisplay.VerticalWiresPosition.Top;
            wireLevelDisplay.WireThickness = 5;
            wireLevelDisplay.XWireColor = System.Drawing.Color.DarkOrange;
            wireLevelDisplay.YWireColor = System.Drawing.Color.DarkOrange;

            view.TestSensor_Panel.Controls.Add(wireLevelDisplay);

            _touchController.zxy100RawDataEvent += new TouchController.ZXY100RawDataEvent(delegate_ZXY100_TouchController_RawDataPacket);
        }

        /// <summary>
        /// Coding to Setup GUI for ZXY110
        /// </summary>
        private void ZXY110_GUI_Setup(TouchController _touchController)
        {

            wireLevelDisplay = new WireLevelDisplay(_touchController.NumberOfWiresX, _touchController.NumberOfWiresY);
            wireLevelDisplay.AdjustGraphData = false;
            wireLevelDisplay.BackColor = System.Drawing.Color.White;
            wireLevelDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            wireLevelDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            wireLevelDisplay.Location = new System.Drawing.Point(0, 0);
            wireLevelDisplay.LowerThreshold = _touchController.LowerThreshold;
            wireLevelDisplay.LowerThresholdColor = System.Drawing.Color.DodgerBlue;
            wireLevelDisplay.Name = "wireLevelDisplay";
            wireLevelDisplay.PressureHistoryColor = System.Drawing.Color.PaleGreen;
            wireLevelDisplay.PressureHistoryLength = 0;
            wireLevelDisplay.Size = new System.Drawing.Size(320, 240);
            wireLevelDisplay.ThresholdLineThickness = 1;
            wireLevelDisplay.ToggleThresholdBolding = true;
            wireLevelDisplay.UpperThreshold = _touchController.UpperThreshold;
            wireLevelDisplay.UpperThresholdColor = System.Drawing.Color.Red;
            wireLevelDisplay.WirePositionsHorizontal = Bratetor.SolriTro.WireLevelDisplay.HorizontalWiresPosition.Left; ;
            wireLevelDisplay.WirePositionsVertical = Bratetor.SolriTro.WireLevelDisplay.VerticalWiresPosition.Top;
            wireLevelDisplay.WireThickness = 5;
            wireLevelDisplay.XWireColor = System.Drawing.Color.DarkOrange;
            wireLevelDisplay.YWireColor = System.Drawing.Color.DarkOrange;

            view.TestSensor_Panel.Controls.Add(wireLevelDisplay);

            _touchController.rawDataPacketEvent += new TouchController.RawDataPacketEvent(delegate_ZXY110_TouchController_RawDataPacket);
        }

        /// <summary>
        /// Coding to Setup GUI for ZXY150
        /// </summary>
        private void ZXY150_GUI_Setup()
        {
            ZXY500_GUI_Setup();
        }

        /// <summary>
        /// Coding to Setup GUI for ZXY200
        /// </summary>
        private void ZXY200_GUI_Setup()
        {
            ZXY500_GUI_Setup();
        }

        /// <summary>
        /// Coding to Setup GUI for ZXY300
        /// </summary>
        private void ZXY300_GUI_Setup()
        {
            ZXY500_GUI_Setup();
        }

        /// <summary>
        /// Coding to Setup GUI for ZXY500
        /// </summary>
        private void ZXY500_GUI_Setup()
        {
            ushort num;
                        
            // check the firmware supports the enabled/disabled wire extensions
            num = touchController.GetStatusValue(237).Value;

            const int cAdjustX_Status_ID = 217;

            // status ids up to firmware 2.14.2 were 236, 235 etc.  Have been moved to avoid clash with an enum definition
            // -- so check byte at -20 offset
            if (num > (byte.MaxValue - cAdjustX_Status_ID))
            {
                touchController.NumberOfWiresX = touchController.GetStatusValue(218).Value;
                touchController.NumberOfWiresY = touchController.GetStatusValue(217).Value;
            }
             
            connectedWireXFirst = touchController.GetStatusValue(8).Value;
            connectedWireXLast = touchController.GetStatusValue(9).Value;
            connectedWireYFirst = touchController.GetStatusValue(10).Value;
            connectedWireYLast = touchController.GetStatusValue(11).Value;

            cellDisplay = new CellDisplay(touchController.NumberOfWiresX, touchController.NumberOfWiresY, connectedWireXFirst, connectedWireXLast, connectedWireYFirst, connectedWireYLast, invertX, invertY, swapXY);
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
            {
                CellDisplay.fadeInHeatMap = true;
            }
            
            // the panel created in the form ensures the image will be displayed in the middle of the screen

            cellDisplay.Name = "cellDisplayControl";
            CellDisplay.ShowDataValues = false;
            cellDisplay.Size = new Size(320, 240);
            cellDisplay.Location = new Point(0, 0);
            cellDisplay.SetDataBuffer(ref MyDataBuffer);
            cellDisplay.MouseClick += new System.Windows.Forms.MouseEventHandler(OnData_MouseClick);

            view.TestSensor_Panel.Controls.Add(cellDisplay);

            view.RawData_Form.Visible = true;

            touchController.rawDataPacketEvent += new TouchController.RawDataPacketEvent(delegate_MT_TouchController_RawDataPacket);
        }

    }
}
