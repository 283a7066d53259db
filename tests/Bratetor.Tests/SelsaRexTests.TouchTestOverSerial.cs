extern alias SelsaRex;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Bratetor.SolriTro;
using Xunit;
using SelsaRex::WelleRel;

namespace Bratetor.Tests
{
    // Touch_Test over serial
    public partial class SelsaRexTests
    {
        [Fact]
        public void TouchTestOverSerialPassesModelAndPortOnce()
        {
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "bin"));   // holding Applications/ZyTouchTest.exe
                Run(tc =>
                {
                    foreach (string comPort in new[] { "COM7", "COM12" })
                    {
                        typeof(Controller).GetField("comPortFromCommandLine", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GlobalParameters.controller, "ZXY500 " + comPort);   // as "Serial ZXY500 COM<n>" sets it
                        CommsPort port = (CommsPort)Activator.CreateInstance(typeof(CommsPort).Assembly.GetType("Bratetor.SolriTro.CommsPortSerial"), 115200);
                        port.GetType().GetField("serialPort", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(port, new System.IO.Ports.SerialPort(comPort));   // as OpenPort makes it (Mono lists no COM<n> to open)
                        ZXY500 serial = new ZXY500 { touchControllerType = TouchController.TouchControllerType.ZXY500, commsPort = port };
                        serial.zxy500 = serial;   // as CommsUtils makes a serial ZXY500
                        serial.multiTouchController = serial;
                        Process touchTest = MVPContainer.InstallWizard_Presenter.Start_InstallWizard_TouchTest(serial, RunMode.Silent);
                        try { Assert.Equal("SERIAL ZXY500 " + comPort + " BAUD=" + CommsUtils.GetFirmwareBaudRate() + " ", touchTest.StartInfo.Arguments); }
                        finally { if (!touchTest.HasExited) touchTest.Kill(); }
                    }
                });
            }
            finally { Directory.SetCurrentDirectory(cwd); }
        }
    }
}
