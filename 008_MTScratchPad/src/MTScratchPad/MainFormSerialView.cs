/*
 * The serial window: a plain form that hands its events to MainFormSerialPresenter. Shown opens
 * the port.
 */
using System.Windows.Forms;
using TouchTest.Scripts.MainForm.Presenter;

namespace MTScratchPad
{
    public interface I_MainFormSerialView
    {
        MainFormSerialPresenter Presenter { set; }
        Form MainForm { get; }
    }

    public class MainFormSerialView : Form, I_MainFormSerialView
    {
        public MainFormSerialView()
        {
            this.Text = "MTScratchPad";
            this.DoubleBuffered = true;
        }

        public Form MainForm { get { return this; } }

        public MainFormSerialPresenter Presenter
        {
            set
            {
                this.Load += value.OnLoadForm;
                this.Shown += value.OnShowForm;
                this.KeyUp += value.OnKeyUp;
                this.Paint += value.OnPaint;
                this.ResizeEnd += (sender, e) => value.OnResizeEnd();
                this.FormClosing += value.OnCloseForm;
            }
        }
    }
}
