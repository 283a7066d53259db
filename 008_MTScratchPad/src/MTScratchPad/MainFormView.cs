/*
 * The USB (Windows touch) window: a plain form that hands its events to MainFormPresenter.
 */
using System.Windows.Forms;
using TouchTest.Scripts.MainForm.Presenter;

namespace MTScratchPad
{
    public interface I_MainFormView
    {
        MainFormPresenter Presenter { set; }
        Form MainForm { get; }
    }

    public class MainFormView : Form, I_MainFormView
    {
        public MainFormView()
        {
            this.Text = "MTScratchPad";
            this.DoubleBuffered = true;
        }

        public Form MainForm { get { return this; } }

        public MainFormPresenter Presenter
        {
            set
            {
                this.Load += value.OnLoadForm;
                this.KeyUp += value.OnKeyUp;
                this.Paint += value.OnPaint;
                this.ResizeEnd += (sender, e) => value.OnResizeEnd();
                this.FormClosing += value.OnCloseForm;
            }
        }
    }
}
