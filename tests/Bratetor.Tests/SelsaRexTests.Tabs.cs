extern alias SelsaRex;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using SelsaRex::WelleRel;
using SelsaRex::WelleRel.Views;

namespace Bratetor.Tests
{
    // SelsaRex's Manual Setup tabs from the main window: pressure sensing, active area, test sensor, button lighting
    public partial class SelsaRexTests
    {
        // as a user does: Manual Setup, then the tab
        static void Show(TabPage page)
        {
            Main().Main_TabControl.SelectedTab = Main().ManualSetup_TabPage;
            Main().ManualSetup_TabControl.SelectedTab = page;
            Application.DoEvents();
        }

        [Fact]
        public void Job24_PressureSensingTabReadsAndWritesTheControllerSettings()
        {
            // a controller whose firmware reports pressure sensing (option bit 0x0040)
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY500+pressure");
            int[] seen = null;
            string signal = null;
            try
            {
                Run(tc =>
                {
                    Show(Main().PressureSensing_TabPage);
                    var view = (PressureSensingView)MVPContainer.PressureSensing_View;
                    GlobalParameters.mainForm.UpdateGUI();
                    int smoothing = view.PressureSmoothing_TrackBar.Value;
                    view.PressureSensing_APP_Button.PerformClick();
                    GlobalParameters.mainForm.UpdateGUI();   // the sliders rise once APP or OS pressure is on
                    view.PressureSmoothing_Increase_Button.PerformClick();
                    seen = new int[] { tc.PressureSensing_isSupported ? 1 : 0, smoothing, tc.GetConfigParam(30).Value, tc.GetConfigParam(28).Value };
                    for (int i = 0; i < 20 && (signal == null || signal.EndsWith(" 0")); i++, System.Threading.Thread.Sleep(100))
                    {
                        GlobalParameters.signalManagement.ReadPressureSignalLevel();
                        signal = view.PressureSensingSignal_Label.Text;
                    }
                }, "Force", "Mode=PRESSURE");
            }
            finally { GlobalParameters.enablePressureSensing = false; }
            Assert.Equal(new[] { 1, 21, 1, 22 }, seen);
            Assert.NotEqual("Signal Level: 0", signal);
        }

        [Fact]
        public void Job25_ActiveAreaChangedAndReadBackFromTheController()
        {
            int[] seen = null;
            Run(tc =>
            {
                Show(Main().ActiveArea_TabPage);
                var view = (ActiveAreaView)MVPContainer.ActiveArea_View;
                view.ActiveAreas_ListBox.SelectedItem = "Left Half";
                int right = tc.GetConfigParam(21).Value;
                tc.SetConfigParam(20, 512);
                GlobalParameters.mainForm.UpdateGUI();
                seen = new[] { right, (int)view.ActiveArea_TL_Y_NumericUpDown.Value, (int)view.ActiveArea_BR_X_NumericUpDown.Value };
            });
            Assert.Equal(new[] { 2047, 512, 2047 }, seen);
        }

        [Fact]
        public void Job26_TestSensorTabButtonDrawsTheHeatMap()
        {
            int colours = 0;
            Exception error = null;
            Run(tc =>
            {
                Show(Main().TestSensor_TabPage);
                Timer look = new Timer { Interval = 1500 };
                look.Tick += (s, e) =>
                {
                    look.Stop();
                    RawDataView raw = Open<RawDataView>();
                    try { colours = HeatMapColours(raw); }
                    catch (Exception ex) { error = ex; }
                    raw.Close();
                };
                look.Start();
                ((I_TestSensorView)MVPContainer.TestSensor_View).TestSensor_Button.PerformClick();   // returns when the heat map closes
            });
            Assert.Null(error);
            Assert.True(colours > 2);
        }

        // the colours across the middle of the raw-data window's cell display (Mono's DrawToBitmap draws no child controls)
        static int HeatMapColours(RawDataView raw)
        {
            Control cells = raw.Controls.Find("cellDisplayControl", true).Single();
            using (var bmp = new System.Drawing.Bitmap(cells.Width, cells.Height))
            {
                cells.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, cells.Width, cells.Height));
                return Enumerable.Range(0, 50).Select(i => bmp.GetPixel(cells.Width * i / 50, cells.Height / 2)).Distinct().Count();
            }
        }

        [Fact]
        public void Job27_ButtonLightingColourPickedReachesTheControllerAndReadsBack()
        {
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXYBC1");
            string mode = GlobalParameters.controllerSupportMode;
            int[] seen = null;
            System.Drawing.Color shown = System.Drawing.Color.Empty;
            try
            {
                Run(tc =>
                {
                    Show(Main().ButtonLighting_TabPage);
                    var view = (I_ButtonLightingView)MVPContainer.ButtonLighting_View;
                    var wheel = view.Static_ColourWheel;
                    wheel.HslColor = new SelsaRex::Cyotek.Windows.Forms.HslColor(0, 0.6, wheel.Lightness);   // red picked at the wheel's lightness
                    view.ApplySettings_Button.PerformClick();
                    seen = Enumerable.Range(0, 8).Select(i => (int)tc.GetConfigParam((byte)i).Value).ToArray();
                    view.StaticSelectedColour_Display.BackColor = System.Drawing.Color.Empty;
                    GlobalParameters.mainForm.UpdateGUI();
                    shown = view.StaticSelectedColour_Display.BackColor;
                }, "Force", "Mode=BUTTON");
            }
            finally { GlobalParameters.controllerSupportMode = mode; }
            // pressed and released: static, hue 0 (red), saturation and value in 255ths
            Assert.Equal(new[] { 0, 0, seen[2], seen[3], 0, 0, seen[2], seen[3] }, seen);
            Assert.True(seen[2] > 100 && seen[3] > 100);
            Assert.True(shown.R > 150 && shown.G < 100 && shown.B < 100);
        }
    }
}
