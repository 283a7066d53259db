extern alias SelsaRex;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using SelsaRex::WelleRel;
using SelsaRex::WelleRel.Views;

namespace Bratetor.Tests
{
    // The ZXY100's wire-level view stays live, and the window's start with no controller attached
    public partial class SelsaRexTests
    {
        [Fact]
        public void Zxy100TestSensorRepaintsItsWireLevelsOnTheWindowsThread()
        {
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY100");
            int paints = 0;
            bool offThread = false;
            Run(tc =>
            {
                Control wires = Open<RawDataView>().Controls.Find("wireLevelDisplay", true).Single();
                Thread window = Thread.CurrentThread;
                wires.Invalidated += (s, e) => offThread |= Thread.CurrentThread != window;
                wires.Paint += (s, e) => paints++;
                for (Stopwatch time = Stopwatch.StartNew(); time.ElapsedMilliseconds < 2000; Thread.Sleep(20)) Application.DoEvents();
            }, "USB", "Controller=ZXY100", "Test_Sensor");
            Assert.True(paints >= 10 && !offThread, paints + " repaints in 2 s");
        }

        [Fact]
        public void NoControllerEndsOnTheNotFoundExitCode()
        {
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "none");
            try { Run(); }
            finally { GlobalParameters.controller.Disconnect(); }   // its search timer, which the program's exit ends, stops here
            Assert.Equal(ExitType.DeviceNotFound, GlobalParameters.mainForm.ExitReason);
        }
    }
}
