using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bratetor.Comms;
using Xunit;
using ZXY200_Config_Tool;

// The ZXY200 config tool's main window against the simulated ZXY200 of stubs/ (libzystub.so), in a state folder of its own.
[Collection("simulated controllers")]
public class Zxy200ConfigToolTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "zy200-" + Guid.NewGuid().ToString("N"));
    readonly ZXY200ConfigForm form;
    readonly ZXYController controller;

    public Zxy200ConfigToolTests()
    {
        Environment.SetEnvironmentVariable("ZYSTUB_DIR", dir);
        Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY500 ZXY100 ZXY200");
        form = new ZXY200ConfigForm("USB");
        form.Show();
        controller = Field<ZXYController>(form, "TouchController");
    }

    public void Dispose()
    {
        foreach (string name in new[] { "guidedSetupForm", "installWizardForm", "largeRawDataForm" })
            Field<Form>(form, name)?.Close();
        form.Close();
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }

    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    static void Pump(Func<bool> done, int seconds)
    {
        for (var sw = Stopwatch.StartNew(); !done() && sw.Elapsed.TotalSeconds < seconds; Thread.Sleep(20))
            Application.DoEvents();
    }

    [Fact]
    public void Window_runs_guided_setup_install_checks_and_the_raw_data_view()
    {
        Field<Button>(form, "button_TestSensor").PerformClick();
        var cells = Field<ushort[,]>(form, "rawDataBuffer");
        Pump(() => cells[47, 79] != 0, 5);
        Assert.NotEqual(0, cells[47, 79]);
        Field<Form>(form, "largeRawDataForm").Close();

        Field<Button>(form, "button_InstallWizard").PerformClick();
        Field<Button>(form, "button_GuidedSetup").PerformClick();
        var wizard = Field<InstallWizardForm>(form, "installWizardForm");
        Pump(() => Field<Label>(wizard, "labelTest9_Pass").Text != "..." && controller.GetFlashParam(1).Value == 186, 90);

        Assert.Equal("PASS", Field<Label>(wizard, "labelTest1_Pass").Text);        // 80 x 48 cells found
        Assert.Equal("PASS", Field<Label>(wizard, "labelTest9_Pass").Text);        // the ninth check reported
        Assert.Equal(186, controller.GetFlashParam(1).Value);                      // touch threshold from the simulated touches (300 * 62%)
        Assert.Equal(190, controller.GetFlashParam(5).Value);                      // palm threshold for that cell type
    }

    [Fact]
    public void Saved_settings_load_back_and_a_bad_or_cancelled_load_writes_nothing_more()
    {
        string file = Path.Combine(dir, "settings.zys");
        ZXYController c = controller;
        form.SaveSettings(new SaveConfigurationFile(ref c), file);
        Pump(() => Field<Form>(form, "loadSaveForm") == null, 30);
        ushort saved = controller.GetFlashParam(1).Value;

        controller.SetFlashParam(1, 77);
        controller.SetFlashParam(0xFF, 1234);
        string bad = Path.Combine(dir, "bad.zys");
        string text = File.ReadAllText(file);
        int at = text.IndexOf("# Validation ") + 13;
        File.WriteAllText(bad, text.Substring(0, at) + (Convert.ToUInt16(text.Substring(at, 4), 16) ^ 1).ToString("X4"));
        Assert.Equal("Validation check failed", form.LoadSettings(bad));
        File.WriteAllText(bad, text.Replace("CONFIG FF ", "CONFIG FG "));           // a parameter number that is not hex
        Assert.Equal("File parse failed", form.LoadSettings(bad));

        Assert.Equal("", form.LoadSettings(file));
        ((Button)Field<Form>(form, "loadSaveForm").AcceptButton).PerformClick();   // Cancel
        Pump(() => Field<Form>(form, "loadSaveForm") == null, 5);
        Thread.Sleep(300);
        Assert.Equal(1234, controller.GetFlashParam(0xFF).Value);                  // the last line was never written

        Assert.Equal("", form.LoadSettings(file));
        Pump(() => Field<Form>(form, "loadSaveForm") == null, 30);
        Assert.Equal(saved, controller.GetFlashParam(1).Value);
        Assert.Equal(0, controller.GetFlashParam(0xFF).Value);
    }
}
