extern alias SelsaRex;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Bratetor.SolriTro;
using Xunit;
using SelsaRex::WelleRel;
using SelsaRex::WelleRel.Views;

namespace Bratetor.Tests
{
    // SelsaRex (GUI): Touch_Test, the About tab, the indicator bar and soft keys, the wait form and USB unplug
    public partial class SelsaRexTests
    {
        [Fact]
        public void Job09_TouchTestStartsZyTouchTestWhichOpensItsWindow()
        {
            string cwd = Directory.GetCurrentDirectory();
            bool windowSeen = false;
            Process touchTest = null;
            Thread watch = new Thread(() =>
            {
                for (int i = 0; i < 150 && !windowSeen; i++)
                {
                    Thread.Sleep(200);
                    touchTest = MVPContainer.InstallWizard_Model?.TouchTestProcess;
                    windowSeen = touchTest != null && XWindowNames().Any(n => n != null && n.StartsWith("MTScratchPad"));
                }
                touchTest?.Kill();
            });
            string output;
            try
            {
                Directory.SetCurrentDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "bin"));   // SelsaRex's folder, holding Applications/ZyTouchTest.exe
                watch.Start();
                output = Run("Touch_Test");
            }
            finally { watch.Join(); Directory.SetCurrentDirectory(cwd); }
            Assert.True(windowSeen);
            Assert.Equal("USB ", touchTest.StartInfo.Arguments);
            Assert.Contains("Touch Test Exited.", output);
        }

        [Fact]
        public void Job19_AboutTabShowsTheVersionsAndTheSupportedControllers()
        {
            Run(tc =>
            {
                I_AboutPageView about = (I_AboutPageView)MVPContainer.AboutPage_View;
                Assert.Contains(Main().About_TabPage, Main().Main_TabControl.TabPages.Cast<TabPage>());
                Assert.Matches(@"^SelsaRex \d\d\.\d\d\.\d\d_\d\d\.\d\d\.\d\d\n", about.SelsaRexVersion_Label.Text);
                Assert.Contains("ZXY500-U-OFF-128-A", about.SupportedControllers_Label.Text);
                Assert.DoesNotContain("ZXY500-U-OFF-384-A", about.SupportedControllers_Label.Text);
            });
        }

        [Fact]
        public void Job28_IndicatorBarHotKeysAndWaitForm()
        {
            Run(tc =>
            {
                Assert.Matches(@"^ZXY500-U-OFF-128-A\s+FW:04\.09\.30\s+BLFW:3\.02\s+\[sn=", ((I_IndicatorBarView)MVPContainer.IndicatorBar_View).SelectedDevice_Label.Text);
                Button touchTest = ((I_InstallWizardView)MVPContainer.InstallWizard_View).TouchTest_Button;
                GlobalParameters.mainForm.OnKeyDown(null, new KeyEventArgs(Keys.Menu | Keys.Alt));
                Assert.Equal("&4. Touch Test", touchTest.Text);
                GlobalParameters.mainForm.OnKeyUp(null, new KeyEventArgs(Keys.Menu));
                Assert.Equal("4. Touch Test", touchTest.Text);
                // leaving shows the reason in the wait form for a while; the form opens before its label is added
                string waitForm = null;
                Thread watch = new Thread(() =>
                {
                    for (int i = 0; i < 400 && waitForm == null; i++, Thread.Sleep(50))
                        try { waitForm = Application.OpenForms.OfType<WaitFormView>().Where(f => f.Controls.Count > 0).Select(f => f.Controls[0].Text).FirstOrDefault(); }
                        catch (InvalidOperationException) { }   // the form list changed while it was read
                });
                watch.Start();
                GlobalParameters.mainForm.ExitForm(ExitType.DeviceDisconnection, "ERROR: Connection to device lost");
                watch.Join();
                Assert.Equal("SelsaRex exit code = DeviceDisconnection (3)\r\nERROR: Connection to device lost", waitForm);
            });
        }

        [Fact]
        public void Job29_UnplugReachesTheControllersRemovedEvent()
        {
            // the chain SelsaRex's Controller listens to (Delegate_ApplicationDeviceRemoved): WM_DEVICECHANGE to the
            // library's notifier window, Win32HIDDevice, CommsPortUSB, TouchController
            TouchController tc = CommsUtils.getTouchControllerFromListOfConnectedControllers(CommsUtils.createListOfConnectedTouchControllers(true)[0]);
            bool removed = false;
            tc.tc_applicationDeviceRemovedEvent += (s, e) => removed = true;
            LibraryUsbControllerTests.Zystub("unplug ZXY500");
            for (int i = 0; i < 50 && !removed; i++) { Thread.Sleep(100); Application.DoEvents(); }
            Assert.True(removed);
        }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")] static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);

        // The titles of the display's top-level windows, other processes' included
        static string[] XWindowNames()
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero), root, parent, children;
            int count;
            XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
            string[] names = Enumerable.Range(0, count).Select(i =>
            {
                IntPtr name;
                XFetchName(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), out name);
                return Marshal.PtrToStringAnsi(name);
            }).ToArray();
            XCloseDisplay(display);
            return names;
        }
    }
}
