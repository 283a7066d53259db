/*
 * Builds a small white message window with one centred label, positioned over a given area.
 * StartMessage shows it on top, UpdateMessage replaces the text, and CloseMessage closes it.
 * StartMessage and UpdateMessage pump pending events so the window repaints while the caller keeps
 * its thread busy. InitialiseMessage creates the label, so it must run before the other methods.
 */
using System.Drawing;
using System.Windows.Forms;
using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class WaitFormPresenter
    {
        private readonly I_WaitFormView view;
        private Label label_Message;

        public WaitFormPresenter(I_WaitFormView _view, string s, Point p, Size size)
        {
            view = _view;
            view.Presenter = this;
            this.InitialiseMessage(s, p, size);
        }

        public void InitialiseMessage(string _s, Point _p, Size _size)
        {
            // The main form's icon is copied only when it has one.
            if (GlobalParameters.mainForm.zyIcon != null)
            {
                view.WaitForm.Icon = GlobalParameters.mainForm.zyIcon;
            }
            view.WaitForm.Visible = true;
            view.WaitForm.BackColor = Color.White;
            view.WaitForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            view.WaitForm.ControlBox = false;
            view.WaitForm.Width = 400;
            view.WaitForm.Height = 100;
            view.WaitForm.Text = "SelsaRex";

            // The label fills the whole window and centres its text.
            label_Message = new Label();
            label_Message.Dock = DockStyle.Fill;
            label_Message.Font = new Font("Segoe UI", 10F);
            label_Message.ForeColor = Color.Black;
            label_Message.Location = new Point(3, 3);
            label_Message.Text = _s;
            label_Message.TextAlign = ContentAlignment.MiddleCenter;

            // Centres the 400×100 window over the given area. For example, an area at (0, 0) of
            // size 1000×800 gives (300, 350).
            view.WaitForm.Location = new Point(_p.X + (_size.Width / 2) - view.WaitForm.Width / 2,
                                                             _p.Y + (_size.Height / 2) - view.WaitForm.Height / 2);
            view.WaitForm.Controls.Add(label_Message);
        }

        public void StartMessage()
        {
            view.WaitForm.TopMost = true;
            view.WaitForm.Show();
            label_Message.Visible = true;
            view.WaitForm.Invalidate();
            // Processes pending messages so the window paints before the caller continues on the
            // same thread.
            Application.DoEvents();
        }

        public void UpdateMessage(string _s)
        {
            label_Message.Text = _s;          
            view.WaitForm.Invalidate();
            // Pumps messages so the new text appears while the caller is still busy.
            Application.DoEvents();
        }

        public void CloseMessage()
        {
            view.WaitForm.Close();
        }
    }
}
