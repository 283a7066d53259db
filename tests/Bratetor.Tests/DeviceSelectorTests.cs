using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DeviceSelector;
using DeviceSelector.Models;
using DeviceSelector.Presenters;
using DeviceSelector.Views;
using WelleRel;
using WelleRel.Presenters;
using WelleRel.Views;
using Xunit;

namespace Bratetor.Tests
{
    // These change the current directory (the DeviceSelector model finds bin/SelsaRex.exe there), so they run alone.
    [CollectionDefinition("DeviceSelector", DisableParallelization = true)]
    public class DeviceSelectorCollection { }

    [Collection("DeviceSelector")]
    public class DeviceSelectorTests : IDisposable
    {
        readonly string cwd = Directory.GetCurrentDirectory();
        readonly string dir = Path.Combine(Path.GetTempPath(), "ds" + Process.GetCurrentProcess().Id);

        // A program at <dir>/<relPath> that writes its arguments to <dir>/args.txt and exits with exitCode.
        string Program(string relPath, int exitCode)
        {
            string path = Path.Combine(dir, relPath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "#!/bin/sh\nprintf '%s' \"$*\" > " + Path.Combine(dir, "args.txt") + "\nexit " + exitCode + "\n");
            Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        string Args() { return File.ReadAllText(Path.Combine(dir, "args.txt")).Trim(); }

        // The simulated controllers (stubs/) attached, kept in a state folder of this test's own.
        void Attach(string devices)
        {
            Environment.SetEnvironmentVariable("ZYSTUB_DIR", Directory.CreateDirectory(Path.Combine(dir, "zy")).FullName);
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", devices);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ZYSTUB_DIR", null);
            Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", null);
            Directory.SetCurrentDirectory(cwd);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public void CommandLineIsNormalisedBeforeItIsHandedOn()
        {
            string log = Path.Combine(Path.GetTempPath(), "ds.log");
            var left = new List<string> { "-DeviceKey=ab12", "versions", "-log", log };
            ProgramDeviceSelector.ArgumentsHandler(left.ToArray(), left);
            Assert.Equal(new[] { "USB", "CONTROLLER=AB12", "VERSIONS" }, left);

            left = new List<string> { "--LOGFILE", log };
            ProgramDeviceSelector.ArgumentsHandler(left.ToArray(), left);
            Assert.Empty(left);
            Assert.False(ProgramDeviceSelector.ExecuteArguments(new string[0], left));   // nothing left: the picker opens
        }

        // Configure (Enter on the list): <cwd>/bin/SelsaRex.exe gets "WUDR (<device path>)"; its exit code 201 asks for a relaunch.
        [Fact]
        public void EnterOnTheListConfiguresTheSelectedController()
        {
            Program("bin/SelsaRex.exe", 201);
            Attach("none");
            Directory.SetCurrentDirectory(dir);
            var view = new NewDeviceSelectorView();
            var presenter = new DeviceSelectorPresenter(view, new DeviceSelectorModel());
            presenter.SetDeviceList(new List<string> { "ZXY500-U-OFF-128-A [sn=AB12] (vid_14c8&pid_0016&col04#7&2e540b96&0&0003)" });
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view.ControllerList_ListBox, new object[] { new KeyEventArgs(Keys.Enter) });
            Assert.Equal("WUDR (vid_14c8&pid_0016&col04#7&2e540b96&0&0003)", Args());
            Assert.Equal("Re-connecting... Please wait.", view.SelectedDeviceLabel.Text);
        }

        // Serial dialog: type and baud rate from its boxes, then <cwd>/bin/SelsaRex.exe "Serial <type> <port> BAUD=<rate>".
        [Fact]
        public void SerialConnectStartsSelsaRexWithTypePortAndBaudRate()
        {
            Program("bin/SelsaRex.exe", 0);
            Directory.SetCurrentDirectory(dir);
            ProgramDeviceSelector.DeviceSelector = new NewDeviceSelectorView();
            new DeviceSelectorPresenter(ProgramDeviceSelector.DeviceSelector, new DeviceSelectorModel());
            var view = new SerialConnectionView();
            var presenter = new SerialConnectionPresenter(view);
            view.ControllerType_ComboBox.SelectedItem = "ZXY500";
            view.BaudRate_ComboBox.SelectedItem = "9600";
            // The port list comes from SerialPort.GetPortNames(); the chosen port is set as the port box would.
            typeof(SerialConnectionPresenter).GetField("selectedSerialPort", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(presenter, "COM3");
            typeof(SerialConnectionPresenter).GetMethod("StartSerialConnection", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(presenter, null);
            Assert.Equal("Serial ZXY500 COM3 BAUD=9600", Args());
        }

        [Fact]
        public void AboutTabShowsVersionsAndOnlyTheSupportedControllers()
        {
            var tabs = new TabControl();
            var page = new TabPage();
            var view = new AboutPageView();
            new AboutPagePresenter(view).InitialiseGUI(tabs, page);
            Assert.StartsWith("SelsaRex 01.00.00_" + Bratetor.SolriTro.BuildData.Version, view.SelsaRexVersion_Label.Text);
            Assert.Contains("ZXY500-U-OFF-256-[A|B]", view.SupportedControllers_Label.Text);
            Assert.DoesNotContain("ZXY500-U-OFF-384-A", view.SupportedControllers_Label.Text);
            Assert.Contains(page, tabs.TabPages.Cast<TabPage>());
        }

        // With exactly one controller the picker starts SelsaRex on it at once ("1WUDR") and closes when it returns.
        [Fact]
        public void OneControllerIsConfiguredStraightAway()
        {
            Program("bin/SelsaRex.exe", 0);
            Directory.SetCurrentDirectory(dir);
            Attach("ZXY500");
            typeof(ProgramDeviceSelector).GetMethod("LaunchApplication", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
            Assert.Single(ProgramDeviceSelector.DeviceSelector.ControllerList_ListBox.Items);
            Assert.StartsWith("1WUDR (vid_14c8&pid_", Args());
        }

        // Multi-Display "Manual Setup": the binding dialog offers every display to each controller in the list.
        [Fact]
        public void ManualSetupOffersTheDisplaysToEachController()
        {
            Attach("ZXY500 ZXY100");
            Directory.SetCurrentDirectory(dir);
            Bratetor.SolriTro.CommsUtils.defineTouchControllerSupport(DeviceSelectorParameters.controllerSupportMode);
            ProgramDeviceSelector.DeviceSelector = new NewDeviceSelectorView();
            var selector = new DeviceSelectorPresenter(ProgramDeviceSelector.DeviceSelector, new DeviceSelectorModel());
            selector.InitialiseGUI(false, null);
            selector.SetDeviceList(Bratetor.SolriTro.CommsUtils.createListOfConnectedTouchControllers(true));
            ProgramDeviceSelector.DeviceSelector.ControllerList_ListBox.SelectedIndex = 0;

            new DisplayBindingPresenter(new DisplayBindingView(), new System.Drawing.Point(), (string)ProgramDeviceSelector.DeviceSelector.ControllerList_ListBox.SelectedItem);
            Assert.Equal(2, Bratetor.SolriTro.MultiDisplaySetup.numControllers);
            ComboBox displays = Bratetor.SolriTro.MultiDisplaySetup.displayListControl[1];
            Assert.Equal(Screen.AllScreens.Length + 1, displays.Items.Count);   // a blank entry, then the displays
            Assert.StartsWith("Display: DISPLAY1 | Display ID: ", (string)displays.Items[1]);
        }

        // Unplugging a controller is seen by the USB watcher, and the next timer tick rescans the list.
        [Fact]
        public void UnpluggedControllerLeavesTheList()
        {
            Attach("ZXY500 ZXY100");
            Directory.SetCurrentDirectory(dir);
            Bratetor.SolriTro.CommsUtils.defineTouchControllerSupport(DeviceSelectorParameters.controllerSupportMode);   // as Main does
            var view = new NewDeviceSelectorView();
            var presenter = new DeviceSelectorPresenter(view, new DeviceSelectorModel());
            presenter.InitialiseGUI(false, null);
            presenter.SetDeviceList(Bratetor.SolriTro.CommsUtils.createListOfConnectedTouchControllers(true));
            Assert.Equal(2, view.ControllerList_ListBox.Items.Count);

            LibraryUsbControllerTests.Zystub("unplug ZXY100");
            for (int i = 0; i < 50 && !DeviceDetectionHandler.deviceListChanged; i++) System.Threading.Thread.Sleep(100);
            presenter.RelaunchTimer_Tick();
            Assert.Single(view.ControllerList_ListBox.Items);
            Assert.Contains("ZXY500", view.ControllerList_ListBox.Items[0].ToString());
        }
    }
}
