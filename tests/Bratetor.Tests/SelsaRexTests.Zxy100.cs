extern alias SelsaRex;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using SelsaRex::WelleRel;
using SelsaRex::WelleRel.Views;

namespace Bratetor.Tests
{
    // The ZXY100's Basic Setup, the finger put down and lifted (zystub finger) as each of its steps asks
    public partial class SelsaRexTests
    {
        [Fact]
        public void Job06_Zxy100BasicSetupTouchesAndLiftsAsAskedAndUpdatesTheController()
        {
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY100");
            string guidance = null, finger = null;
            int touches = 0;
            ushort[] thresholds = null;
            Action<string> set = f =>
            {
                if (f == finger) return;
                finger = f;
                touches += f == "down" ? 1 : 0;
                LibraryUsbControllerTests.Zystub("finger " + f);
            };
            set("up");
            Drive(() =>
            {
                BasicSetupView view = Application.OpenForms.OfType<BasicSetupView>().FirstOrDefault();
                if (view == null || guidance != null) return;
                string text = ((I_BasicSetupView)view).Guidance_Label.Text;
                set(text.Contains("finger on target") || text.Contains("Move a finger") ? "down" : "up");
                if (!text.Contains("Basic Setup Complete\n\nController has been updated")) return;
                guidance = text;
                var tc = GlobalParameters.controller.GetTouchController();
                thresholds = new[] { tc.GetConfigParam(2).Value, tc.GetConfigParam(3).Value };
                view.BeginInvoke((Action)(() => view.BasicSetupForm_KeyDown(view, new KeyEventArgs(Keys.Escape))));
            }, 150, "Basic_Setup");
            Assert.NotNull(guidance);
            Assert.Equal(5, touches);                                          // the centre and the four corner targets
            Assert.True(thresholds[0] > 40 && thresholds[1] > thresholds[0]);   // set from the finger's signal (factory: 20, 40)
        }
    }
}
