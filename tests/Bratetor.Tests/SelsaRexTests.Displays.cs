extern alias SelsaRex;
using System;
using System.Linq;
using System.Windows.Forms;
using Bratetor.SolriTro;
using RalviLix = Bratetor.Utils.RalviLix;
using Xunit;
using SelsaRex::WelleRel;
using SelsaRex::WelleRel.Views;

namespace Bratetor.Tests
{
    // SelsaRex's Multi-Display and Multi-Sensor tabs
    public partial class SelsaRexTests
    {
        // Runs body while a timer answers the message boxes with OK and hands any other dialog to dialog once
        static void Answering(Action<Form> dialog, Action body)
        {
            bool handed = false;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null) { Boxes.Add(box.Controls.Cast<Control>().Aggregate(box.Text, (t, c) => t + " " + c.Text)); box.DialogResult = DialogResult.OK; return; }
                Form other = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog != null && other != null && !handed) { handed = true; other.BeginInvoke(dialog, other); }   // not inside the tick: a tick does not come again while one runs
            };
            timer.Start();
            try { body(); }
            finally { timer.Dispose(); }
        }

        // Needs two screens: xvfb-run -s "-screen 0 1280x1024x24 -screen 1 1024x768x24 +xinerama"
        [Fact]
        public void Job15_ManualSetupBindsTheSecondDisplayVerifyShowsItWindowsSetupClearsIt()
        {
            Assert.True(Screen.AllScreens.Length > 1, "the Multi-Display tab needs two screens");
            string key = null;
            Boxes.Clear();
            Run(tc =>
            {
                key = RalviLix.GetControllerUniqueKey(tc.DeviceDetails);
                Assert.True(Main().Main_TabControl.TabPages.Contains(Main().MultiDisplay_TabPage));
                Answering(dialog =>
                {
                    MultiDisplaySetup.displayListControl[0].SelectedIndex = 2;
                    dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == "&Apply").PerformClick();
                }, () => MVPContainer.MultiDisplay_Presenter.OnMultiDisplaySetup());
            });
            Assert.Contains("XSC0001", RalviLix.GetDisplayByController(key));
            Assert.Equal(new[] { "Touchscreen Assignment OK Cancel", "Touchscreen Assignment OK" }, Boxes);   // asked, then done
            Run(tc =>
            {
                var info = MVPContainer.MultiDisplay_Presenter.OnIdentifyDisplay(1);
                Assert.Equal("No Bratetor touchscreen assigned", info[0].ControllerKeyString);
                Assert.Contains("vid_14c8&pid_0016", info[1].ControllerKeyString);
                Answering(null, () => MVPContainer.MultiDisplay_Presenter.OnWindowsDisplaySetup());
            });
            RalviLix.UpdateControllerDisplayBindingFromRegistry();
            Assert.Null(RalviLix.GetDisplayByController(key));
        }

        [Fact]
        public void Job16_MultiSensorLayoutIsAppliedToThePrimary()
        {
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY500 ZXY500:2");
            var seen = new int[3];
            Run(tc =>
            {
                var view = (I_MultiSensorView)MVPContainer.MultiSensor_View;
                Assert.Same(Main().MultiSensor_TabPage, Main().Main_TabControl.SelectedTab);
                ComboBox layouts = view.MultiSensorOptions_ComboBox;
                layouts.SelectedIndex = layouts.Items.Cast<string>().ToList().FindIndex(o => o.Trim() == "1 x 2 = 2 x 1");
                Assert.True(view.Apply_Button.Enabled);
                MVPContainer.MultiSensor_Presenter.OnMultiSensorApply(tc);   // as the Apply button does
                seen[0] = tc.GetConfigParam(58).Value;
                seen[1] = tc.GetStatusValue(59).Value;
                seen[2] = view.Landscape_Panel.Controls.Cast<Control>().Select(p => p.Top).Distinct().Count();
            });
            Assert.Equal(new[] { 2, 2, 2 }, seen);   // two rows written, reported back and drawn
        }
    }
}
