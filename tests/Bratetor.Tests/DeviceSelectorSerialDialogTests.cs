using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DeviceSelector.Presenters;
using DeviceSelector.Views;
using WelleRel;
using Xunit;

namespace Bratetor.Tests
{
    // The DeviceSelector's serial dialog and its command line (same collection: they change the current directory).
    [Collection("DeviceSelector")]
    public class DeviceSelectorSerialDialogTests : System.IDisposable
    {
        readonly string cwd = Directory.GetCurrentDirectory();
        readonly string dir = Path.Combine(Path.GetTempPath(), "ds19-" + Process.GetCurrentProcess().Id);

        public void Dispose()
        {
            Directory.SetCurrentDirectory(cwd);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        // Connect re-reads the ports: a chosen port that has gone starts nothing (not the first port read, not "No Available Ports").
        [Fact]
        public void SerialConnectStartsNothingWhenTheChosenPortHasGone()
        {
            string exe = Path.Combine(dir, "bin", "SelsaRex.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            File.WriteAllText(exe, "#!/bin/sh\nprintf '%s' \"$*\" > " + Path.Combine(dir, "args.txt") + "\n");
            Process.Start("chmod", "+x " + exe).WaitForExit();
            Directory.SetCurrentDirectory(dir);
            ProgramDeviceSelector.DeviceSelector = new NewDeviceSelectorView();
            var view = new SerialConnectionView();
            var presenter = new SerialConnectionPresenter(view);
            view.ControllerType_ComboBox.SelectedItem = "ZXY500";
            view.SerialPort_ComboBox.Items.Add("COM9");   // listed when the user chose it, gone by Connect
            view.SerialPort_ComboBox.SelectedItem = "COM9";
            presenter.OnConnect_Pressed();
            Assert.False(File.Exists(Path.Combine(dir, "args.txt")));
        }

        // "V -log": a last log option has no value after it and is removed alone.
        [Fact]
        public void LastLogOptionWithNoValueIsRemovedAlone()
        {
            var left = new List<string> { "V", "-log" };
            ProgramDeviceSelector.ArgumentsHandler(left.ToArray(), left);
            Assert.Equal(new[] { "V" }, left);
        }
    }
}
