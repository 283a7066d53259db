extern alias SelsaRex;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;
using SelsaRex::WelleRel;

namespace Bratetor.Tests
{
    // A command's options after a USB selection, and the end of the program when its controller is unplugged
    public partial class SelsaRexTests
    {
        [Fact]
        public void CalibrateAfterAUsbSelectionUsesItsMargins()
        {
            string output = Drive(() => { }, 40, "USB", "Controller=ZXY500", "Calibrate", "Margins=10,10,5,5");
            Assert.Contains("with margins (10,10,5,5)", output);
            Assert.Contains("Calibration Ended!", output);
        }

        [Fact]
        public void UnplugClosesTheWindowAndEndsItsMessageLoop()
        {
            bool unplugged = false, stuck = false;
            Stopwatch time = Stopwatch.StartNew();
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                if (time.Elapsed.TotalSeconds > 40) { stuck = true; Application.ExitThread(); }   // the window closed, its loop went on
                else if (!unplugged && MVPContainer.AboutPage_Presenter != null && GlobalParameters.controller != null && GlobalParameters.controller.isConnected)
                {
                    unplugged = true;
                    LibraryUsbControllerTests.Zystub("unplug ZXY500");
                }
            };
            timer.Start();
            try { Run(); }
            finally { timer.Dispose(); }
            Assert.True(unplugged && !stuck);
            Assert.Equal(ExitType.DeviceDisconnection, GlobalParameters.mainForm.ExitReason);
        }
    }
}
