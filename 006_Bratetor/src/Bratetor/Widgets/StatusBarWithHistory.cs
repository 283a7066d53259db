/*
 * Status label that records every text assigned to it, in order, in History, while reading Text
 * still returns only the current value.
 */
using System.Windows.Forms;
using System.Collections;

namespace Bratetor.Widgets
{
    public class StatusBarWithHistory : ToolStripStatusLabel
    {
        ArrayList history;
        
        public ArrayList History
        {
            get { return history; }
            set { history = value; }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Each assignment is added, including repeats, so the list grows with every status
                // change.
                history.Add(value);
                base.Text = value;
            }
        }

        public StatusBarWithHistory() 
            : base() {
            history = new ArrayList();
        }

    }
}
