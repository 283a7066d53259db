/*
 * A TextWriter that appends every character written to it to a text box, running the append on the
 * form's thread when called from another thread. The other TextWriter writes break their text down
 * to this single-character overload, so a string arrives one character at a time.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Bratetor.Widgets
{
    public class TextBoxStreamWriter : TextWriter
    {
        private TextBox _output = null;
        private Form _MainForm = null;  // for the invoke call.
        
        public TextBoxStreamWriter(TextBox output, Form MainForm)
        {
            _output = output;
            _MainForm = MainForm;
        }

        public delegate void SetTextCallback(String text);

        public override void Write(char value)
        {
            base.Write(value);
            if (this._output.InvokeRequired)
            {
                // Invoke waits until the UI thread has appended the character, so characters keep
                // the order in which they were written.
                _MainForm.Invoke(new Action(() => { _output.Text += value; }));
            }
            else
                _output.Text += value;
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
