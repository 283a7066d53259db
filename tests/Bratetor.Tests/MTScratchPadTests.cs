using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MTScratchPad;
using TouchTest.Scripts.MainForm.Presenter;
using Xunit;

namespace Bratetor.Tests
{
    /// <summary>
    /// MTScratchPad (ZyTouchTest.exe), jobs 46-49. Needs a display: run under xvfb-run.
    /// </summary>
    public class MTScratchPadTests
    {
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        [Fact]
        public void HelpAndVersionPrintToTheConsole()
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                foreach (string command in new[] { "HELP", "VERSION" })
                {
                    CommsDetails details = new CommsDetails { Command = command };
                    GUI_CommandHandler handler = new GUI_CommandHandler(details);
                    Assert.True(handler.isCommandValid(command, new List<string> { command }));
                    Assert.True(handler.ExecuteCommands(details));
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("CyvaVia SERIAL", output.ToString());
            Assert.Matches(@"Version: \d+\.\d+", output.ToString());
        }

        [Fact]
        public void UsbWindowDrawsADragAtTheSettingsWidthAndCClearsIt()
        {
            Program.argumentsContainer = new List<string> { "USB", "SETTINGS", "SW=9" };
            using (MainFormView view = new MainFormView())
            {
                MainFormPresenter presenter = new MainFormPresenter(view);
                view.Show();

                // The touch stand-in turns the left mouse button into one contact.
                foreach (var step in new[] { Tuple.Create("OnMouseDown", 20), Tuple.Create("OnMouseMove", 20), Tuple.Create("OnMouseMove", 120), Tuple.Create("OnMouseUp", 120) })
                    typeof(Control).GetMethod(step.Item1, Hidden).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, step.Item2, 40, 0) });

                // 3 px off the line: covered at SW=9, not at the ini's default width of 3.
                Assert.NotEqual(view.BackColor.ToArgb(), PaintedPixel(presenter.OnPaint, view.BackColor, 70, 43));

                presenter.OnKeyUp(view, new KeyEventArgs(Keys.C));
                Assert.Equal(view.BackColor.ToArgb(), PaintedPixel(presenter.OnPaint, view.BackColor, 70, 40));
            }
        }

        [Fact]
        public void SerialZxy500TouchFramesDrawAStroke()
        {
            Program.argumentsContainer = new List<string>();
            using (MainFormSerialView view = new MainFormSerialView())
            {
                Program.SerialTouchTest = new MainFormSerialPresenter(view);
                CommsWorker.ClientWidth = 400;      // controller 0..4095 -> 0..399
                CommsWorker.ClientHeight = 400;
                Stroke.SetLineWidth(5);
                List<byte> received = (List<byte>)typeof(CommsWorker).GetField("frameBuffer", Hidden).GetValue(null);
                MethodInfo extract = typeof(CommsWorker).GetMethod("ExtractTouches_SERIAL_ZXY500", Hidden);
                try
                {
                    // Mono's SerialPort raises no DataReceived, so the bytes go straight into the receive buffer.
                    foreach (var touch in new[] { Tuple.Create(true, 1000), Tuple.Create(true, 1000), Tuple.Create(true, 3000), Tuple.Create(false, 3000) })
                    {
                        received.AddRange(Zxy500Frame(touch.Item1, 7, touch.Item2, 1000));
                        Assert.False((bool)extract.Invoke(null, null));     // no sync fault
                    }
                    Assert.NotEqual(view.BackColor.ToArgb(), PaintedPixel(Program.SerialTouchTest.OnPaint, view.BackColor, 195, 97));
                }
                finally
                {
                    Program.SerialTouchTest = null;
                }
            }
        }

        [Fact]
        public void SerialCommandTakesControllerAndPortAndAMissingPortFailsToOpen()
        {
            CommsDetails details = new CommsDetails { Command = "SERIAL" };
            Program.argumentsContainer = new List<string> { "SERIAL", "ZXY500", "COM97", "BAUD=57600" };
            GUI_CommandHandler handler = new GUI_CommandHandler(details);
            Assert.True(handler.isCommandValid(details.Command, Program.argumentsContainer));
            try
            {
                Assert.Throws<IOException>(() => handler.ExecuteCommands(details));
                Assert.Equal("ZXY500", CommsWorker.stringSerialControllerType);
                Assert.Equal("COM97", CommsWorker.stringSerialComPort);
                Assert.Equal(57600, CommsWorker.intSerialBaudRate);
            }
            finally
            {
                CommsWorker.Disconnect();
                MainFormSerialPresenter.ClearThread.Abort();
                foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                    form.Dispose();
                Program.SerialTouchTest = null;
                CommsWorker.intSerialBaudRate = 115200;
            }
        }

        [Fact]
        public void LegacyFirstArgumentsAreTakenOffTheCommandLine()
        {
            MethodInfo argumentsHandler = typeof(Program).GetMethod("ArgumentsHandler", Hidden);

            string[] args = { "serial=com3" };
            List<string> container = new List<string>(args);
            CommsDetails details = (CommsDetails)argumentsHandler.Invoke(null, new object[] { args, container, new CommsDetails() });
            Assert.Equal(CommType.Serial, details.CommType);
            Assert.Equal("COM3", details.ComPort);
            Assert.Empty(container);

            args = new[] { "WUDR=(vid_14c8&pid_0016)", "-v" };
            container = new List<string>(args);
            details = (CommsDetails)argumentsHandler.Invoke(null, new object[] { args, container, new CommsDetails() });
            Assert.Equal(CommType.USB, details.CommType);
            Assert.Equal("V", details.Command);
        }

        static int PaintedPixel(PaintEventHandler paint, Color back, int x, int y)
        {
            using (Bitmap bitmap = new Bitmap(400, 300))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(back);
                paint(null, new PaintEventArgs(graphics, new Rectangle(0, 0, 400, 300)));
                return bitmap.GetPixel(x, y).ToArgb();
            }
        }

        /// <summary>STX, 68-byte packet (one touch record, count at [63], CRC-16 0x1021 little end first), ETX.</summary>
        static byte[] Zxy500Frame(bool touched, byte id, int x, int y)
        {
            byte[] frame = new byte[70];
            frame[0] = 0x02; frame[1] = 68; frame[2] = 104; frame[3] = 1;
            frame[4] = (byte)(touched ? 3 : 0); frame[5] = id;
            frame[6] = (byte)x; frame[7] = (byte)(x >> 8); frame[8] = (byte)y; frame[9] = (byte)(y >> 8);
            frame[64] = 1;
            ushort crc = 0;
            for (int i = 1; i < 67; i++)
            {
                crc ^= (ushort)(frame[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (ushort)(((crc & 0x8000) != 0) ? (crc << 1) ^ 0x1021 : crc << 1);
            }
            frame[67] = (byte)crc; frame[68] = (byte)(crc >> 8); frame[69] = 0x03;
            return frame;
        }
    }
}
