extern alias SelsaRex;
using System;
using Xunit;
using SelsaRex::WelleRel;

namespace Bratetor.Tests
{
    // Issue 17: a command's options after a USB selection
    public partial class SelsaRexTests
    {
        [Fact]
        public void Issue17_CalibrateAfterAUsbSelectionUsesItsMargins()
        {
            string output = Drive(() => { }, 40, "USB", "Controller=ZXY500", "Calibrate", "Margins=10,10,5,5");
            Assert.Contains("with margins (10,10,5,5)", output);
            Assert.Contains("Calibration Ended!", output);
        }
    }
}
