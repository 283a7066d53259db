/*
 * A progress dialog whose Cancel button records the cancellation in a public flag and hides the
 * form.
 */
using System;
using System.Windows.Forms;

namespace ZXY200_Config_Tool
{
    public partial class LoadSaveForm : Form
    {
        public bool cancelled = false;

        public LoadSaveForm()
        {
            InitializeComponent();
        }

        private void button_loadSaveFormCancel_Click(object sender, EventArgs e)
        {
            cancelled = true;
            this.Hide();
        }
    }
}
