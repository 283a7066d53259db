using System;
using System.Drawing;
using System.Windows.Forms;
using WelleRel.Presenters;

namespace WelleRel.Views
{
    // The dialog shown when the controller reports the "no sensor" fail-safe; the main form stays disabled until it closes.
    public class FailSafeView : Form, I_FailSafeView
    {
        private FailSafePresenter presenter;

        public FailSafeView()
        {
            Label label = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = "FAILSAFE: No Sensor Detected! Some settings may not work correctly.\n\nTo resolve this:\n"
                     + "1. Disconnect the touch controller.\n2. Attach a sensor to the touch controller.\n3. Reconnect the touch controller."
            };
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            ok.Click += (s, e) => Close();
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
            Text = "SelsaRex - FailSafe";
            ClientSize = new Size(420, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            FormClosed += (s, e) => presenter.OnExitForm();
        }

        public FailSafePresenter Presenter { set { presenter = value; } }
        public Form FailSafe_Form => this;

        public void ShowForm()
        {
            Show();
        }
    }
}
