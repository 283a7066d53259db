using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Bratetor.Comms;
using Bratetor.Widgets;
using Xunit;

// Needs the simulated ZXY100 of stubs/ (libzystub.so with the dllmap next to Bratetor.SolriTro.dll).
[Collection("simulated controllers")]
public class Zxy100ConfigToolTests
{
    [Fact]
    public void Console_command_is_written_to_the_controller_and_read_back()
    {
        ZXYController controller = new ZXY100("USB");
        Assert.Equal(CommunicationsPort.CommsPortMode.Application, controller.Connect());
        new ZXYControllerConsole(true).zyConsole("set glass-thickness=thick", ref controller);
        Assert.Equal(ZXYController.GlassType.Thick, controller.GetBasicSettings().GlassThickness);
        controller.Disconnect();
    }

    [Fact]
    public void Basic_settings_read_gives_up_with_null_when_the_reply_never_fills_them_in()
    {
        // a lower threshold of 0 is what an unfilled reply looks like: the read ends after its 5 s instead of resending forever
        ZXYController controller = new ZXY100("USB");
        Assert.Equal(CommunicationsPort.CommsPortMode.Application, controller.Connect());
        var console = new ZXYControllerConsole(true);
        console.zyConsole("set threshold=0,40", ref controller);
        try { Assert.True(Task.Run(() => Assert.Null(controller.GetBasicSettings())).Wait(30000)); }
        finally { console.zyConsole("set threshold=20,40", ref controller); controller.Disconnect(); }
    }

    [Fact]
    public void Selector_is_counted_off_when_disposed()
    {
        long count = FlexiTailSelector.InstanceCount;
        new FlexiTailSelector().Dispose();
        Assert.Equal(count, FlexiTailSelector.InstanceCount);
    }

    [Fact]
    public void Window_connects_and_writes_the_no_scan_timer()
    {
        var form = new ZXY100_Config_Tool.ZXYConfigForm("USB");
        form.Show();
        Application.DoEvents();
        T Field<T>(string name) => (T)typeof(ZXY100_Config_Tool.ZXYConfigForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        var trackBar = Field<TrackBar>("trackBarNoScanTimer");
        int value = trackBar.Value == 7 ? 8 : 7;
        trackBar.Value = value;
        Assert.Equal(value, Field<ZXYController>("TouchController").GetFlashParam(32).Value);
        var mask7 = Field<CheckBox>("checkBox_NoiseFilterMask_7");
        mask7.Checked = !mask7.Checked;
        Assert.Equal(mask7.Checked, (Field<ZXYController>("TouchController").GetAdvancedSettings().NoiseFilterMask & 0x80) != 0);
        ushort equalisations = Field<ZXYController>("TouchController").GetSystemReport().ui16NumEqualizations;
        Field<Button>("button1").PerformClick();                                   // force equalisation
        Assert.Equal(equalisations + 1, Field<ZXYController>("TouchController").GetSystemReport().ui16NumEqualizations);
        Field<ZXYController>("TouchController").Disconnect();
        form.Close();
    }
}
