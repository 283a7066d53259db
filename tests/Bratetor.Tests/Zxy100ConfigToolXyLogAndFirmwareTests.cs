using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bratetor.Comms;
using Bratetor.Widgets;
using Xunit;

// The ZXY100 config tool's XY logging over USB and its console's firmware update, against the simulated ZXY100.
[Collection("simulated controllers")]
public class Zxy100ConfigToolXyLogAndFirmwareTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "zy100fw" + Guid.NewGuid().ToString("N"));
    // the console upper-cases its command line, file names included: the images lie below the working folder, named in upper case
    readonly string images = "ZY100FW" + Guid.NewGuid().ToString("N").ToUpper();

    public Zxy100ConfigToolXyLogAndFirmwareTests()
    {
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("ZYSTUB_DIR", dir);
        Environment.SetEnvironmentVariable("ZYSTUB_DEVICES", "ZXY100");
    }

    public void Dispose() { try { Directory.Delete(dir, true); Directory.Delete(images, true); } catch (IOException) { } }

    [Fact]
    public void Window_logs_the_touch_reports_that_come_over_USB()
    {
        Bratetor.Tests.LibraryUsbControllerTests.Zystub("finger down");
        var form = new ZXY100_Config_Tool.ZXYConfigForm("USB");
        FieldInfo log = typeof(ZXY100_Config_Tool.ZXYConfigForm).GetField("xyLoggingFilename", BindingFlags.NonPublic | BindingFlags.Instance);
        string file = Path.Combine(dir, "XYLog.txt");
        log.SetValue(form, file);
        form.Show();
        for (var sw = Stopwatch.StartNew(); !File.Exists(file) && sw.Elapsed.TotalSeconds < 10; Thread.Sleep(20)) Application.DoEvents();
        ((ZXYController)typeof(ZXY100_Config_Tool.ZXYConfigForm).GetField("TouchController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Disconnect();
        form.Close();
        Assert.StartsWith("0,2048,2048,True", File.ReadAllText(file));
    }

    [Fact]
    public void Console_firmware_update_ends_with_the_error_of_a_bad_image_and_with_success_on_a_good_one()
    {
        byte[] image = File.ReadAllBytes(Bratetor.Tests.LibraryUsbControllerTests.WriteFirmwareImage(Directory.CreateDirectory(images).FullName));
        string good = Path.Combine(images, "GOOD.ZYF"), bad = Path.Combine(images, "BAD.ZYF");
        File.WriteAllBytes(good, image);
        image[10] ^= 0xFF;
        File.WriteAllBytes(bad, image);
        ZXYController controller = new ZXY100("USB");
        Assert.Equal(CommunicationsPort.CommsPortMode.Application, controller.Connect());
        var console = new ZXYControllerConsole(true);
        TextWriter stdout = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            console.zyConsole("FIRMWARE_UPDATE " + bad, ref controller);
            Assert.Contains("ZYF file has failed the CRC check", output.ToString());
            Assert.EndsWith("Invalid command or command failed." + Environment.NewLine, output.ToString());
            console.zyConsole("FIRMWARE_UPDATE " + good, ref controller);
            Assert.Contains("Programming Successful.", output.ToString());
            Assert.EndsWith(Environment.NewLine + ">", output.ToString());
        }
        finally { Console.SetOut(stdout); controller.Disconnect(); }
    }

    [Fact]
    public void Upload_with_no_progress_handler_throws_a_missing_file_to_its_caller()
    {
        // with nothing subscribed, the error comes back here instead of ending the process on the upload's thread
        Exception error = Assert.Throws<Exception>(() => new ZXY100("USB").UploadNewFirmware(Path.Combine(dir, "MISSING.ZYF")));
        Assert.Equal("ZYF file not found.", error.Message);
    }
}
