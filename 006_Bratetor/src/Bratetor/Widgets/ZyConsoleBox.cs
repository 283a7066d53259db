using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bratetor.Widgets
{
    /// <summary>
    /// A TextBox used as a console: it blocks editing above the last line, disables Page Up, and
    /// recalls one previous command with the Up arrow.
    /// </summary>
    public class ZyConsoleBox : TextBox
    {
        public int CurrentColumn {
            // The column is 1-based and measured from the caret, not from the end of the text.
            get { return this.SelectionStart - this.GetFirstCharIndexOfCurrentLine() + 1; }
        }

        public int CurrentLine
        {
            // This is the line that holds the end of the text, which is always the last line and
            // not necessarily the caret's line.
            get { return this.GetLineFromCharIndex(this.Text.Length); }
        }
        string lastCmd = "";

        protected override bool ProcessCmdKey(ref Message m, Keys k)
        {
            // 0x100 is WM_KEYDOWN; only key-down messages are filtered.
            if (m.Msg == 0x100)
            {
                if (k == Keys.Back)
                {
                    try
                    {
                        if (Lines.Length > 0)
                        {
                            // Backspace is swallowed on an empty last line, so it cannot join the
                            // line onto the one above. The last logical line is used, since
                            // display rows differ from logical lines when word wrap is on.
                            if (Lines[Lines.Length - 1].Length == 0)
                            {
                                return true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // If reading the lines fails, the key press is swallowed rather than
                        // passed on.
                        return true;
                    }
                }
            }

            if (m.Msg == 0x100)
            {
                switch (k)
                {
                   case Keys.PageUp:
                        return true;
                    
                    case Keys.Up:
                        /// Recall the last command entered.
                        /// 
                        if (lastCmd != "")
                            if (Lines.Length == 0 || Lines[Lines.Length-1] != lastCmd)
                            {
                                SuspendLayout();
                                if(Lines.Length > 0 && Lines[Lines.Length-1].Length>0)
                                    Text = Text.Remove(Text.Length - Lines[Lines.Length - 1].Length);
                                AppendText(lastCmd);
                                SelectionStart = Text.Length;
                                ScrollToCaret();
                                ResumeLayout();
                            }
                        return true;
                       
                    // Only one command is remembered. It is captured before the base class adds
                    // the newline, so the line being submitted is the one stored.
                    case Keys.Return:
                        /// Upon entry of the command carriage return.
                        /// Remember the command entered.
                        /// 
                        lastCmd = Lines.Length > 0 ? Lines[Lines.Length - 1] : "";
                        break;
                }
            }

            return base.ProcessCmdKey(ref m, k);
        }
    }
    
    /// <summary>
    /// Direction in which content is drawn.
    /// </summary>
    public enum DrawMode
    {
        /// <summary>
        /// Drawn in from bottom up
        /// </summary>
        BottomUp = 1,

        /// <summary>
        /// Drawn in from top bottom
        /// </summary>
        TopBottom = 2
    }
}
