/*
 * Nested helper types and shared constants for the main form. SoftKey pairs a button with normal
 * and alternate captions and a key code. WaitForm is a small popup that shows a status message
 * centred over a caller-given rectangle, and it pumps pending window messages so the text repaints
 * while the UI thread is busy. Callers use it in this order: construct, then startMessage, then
 * any number of updateMessage calls, then closeMessage.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO.Ports;
using System.Management;
using System.Windows.Forms;

namespace WelleRel
{
    public partial class WelleRel_Form : Form
    {
        /// <summary>
        /// Holds the four values passed to its constructor and adds no other behaviour.
        /// </summary>
        private class SoftKey
        {
            public Button softKeyButton;
            public String normalText;
            public String altText; 
            public Keys softKeyKeyCode;

            public SoftKey(Button newSoftKeyButton, String newNormalText, String newAltText, Keys newSoftKeyCode)
            {
                softKeyButton = newSoftKeyButton;
                normalText = newNormalText;
                altText = newAltText;
                softKeyKeyCode = newSoftKeyCode;
            }
        }
        public class WaitForm : Form
        {
            Label label_Message;
            public WaitForm(String s, Point p, Size size)
            {
                // The shared icon is applied only when it is not null; otherwise the popup keeps
                // the default form icon.
                if (WelleRel_Form.zyIcon != null)
                {
                    Icon = WelleRel_Form.zyIcon;
                }

                Visible = true;
                BackColor = System.Drawing.Color.White;
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
                ControlBox = false;
                Width = 400;
                Height = 75;
                Text = "SelsaRex";

                label_Message = new Label();
                label_Message.Dock = System.Windows.Forms.DockStyle.Fill;
                label_Message.Font = new System.Drawing.Font("Segoe UI", 10F);
                label_Message.ForeColor = Color.Black;
                label_Message.Location = new System.Drawing.Point(3, 3);
                label_Message.Text = s;
                label_Message.TextAlign = ContentAlignment.MiddleCenter;

                // Centres the 400x75 popup on the rectangle given by p and size, using integer
                // division: for p=(100,200) and size=(800,600), X = 100+400-200 = 300 and Y =
                // 200+300-37 = 463.
                Point p2 = new Point((int)(p.X + size.Width / 2) - (int)(this.Width / 2), (int)(p.Y + size.Height / 2) - (int)(Height / 2));
                Location = p2;

                Controls.Add(label_Message);
            }

            public void updateMessage(String s)
            {
                label_Message.Text = s;
                Invalidate();
                // DoEvents processes queued window messages, so the new text is painted even while
                // the caller keeps the UI thread busy with blocking work.
                Application.DoEvents();
            }

            public void startMessage()
            {
                // TopMost keeps the popup above the main form during the operation it reports on.
                TopMost = true;
                Show();
                label_Message.Visible = true;
                Invalidate();
                Application.DoEvents();
            }

            public void closeMessage()
            {
                Close();
            }
        }


        public enum CalibrationType
        {
            NULL,
            ON_BOARD,
            WINDOWS_STANDARD,
            WINDOWS_CUSTOM
        }

        public EventHandler button_WindowsDisplaySetup_MouseHover { get; set; }


        private enum ThresholdControlSelection
        {
            GLASS_THICKNESS,
            TOUCH_THRESHOLD,
            LOWER_TOUCH_THRESHOLD
        }

        // Bits for Operation Status
        private static readonly int LED1_ON_BIT = 0;
        private static readonly int LED2_ON_BIT = 1;
        private static readonly int LED3_ON_BIT = 2;
        private static readonly int LED4_ON_BIT = 3;
        /// <summary>
        /// The reason-code constants are bit offsets within the status word; LED3 has no
        /// reason-code offset among them.
        /// </summary>
        private static readonly int LED1_REASON_CODE_BIT = 4;
        private static readonly int LED2_REASON_CODE_BIT = 7;
        private static readonly int LED4_REASON_CODE_BIT = 13;

        private static ushort vw_numRows = 0;
        private static ushort vw_numColumns = 0;
        /// <summary>
        /// This is computed once at type initialisation, while both fields are still 0, so it stays
        /// 0 when rows or columns are changed later.
        /// </summary>
        private static int vw_numSlaves = vw_numRows * vw_numColumns;
		private static int isPrimaryVideoWallsController = -1;

        public enum ExitType
        {
            Normal,
            Unknown,

            /// <summary>
            /// Normal and Unknown take the implicit values 0 and 1, and the explicit values resume
            /// at 3, so no member has the value 2. Exception codes are grouped from 100 and
            /// firmware-update results from 200.
            /// </summary>
            DeviceDisconnection = 3,
            SingleInstanceOnly = 4,
            DeviceNotFound = 5,
            MissingDevArgument = 6,
            ResetAllControllers = 7,
            ResetThisController = 8,

            Gen_Exception = 100,
            IT_Exception = 102,
            BS_Exception = 103,
            TT_Exception = 104,

            FWUpdateError = 200,
            FWUpdateSuccess = 201
        }
    }
}
