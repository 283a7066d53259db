/*
 * Draws each list item as a coloured block with two centred lines of text, and highlights the row
 * under the mouse pointer. The hover setter repaints only the rows whose look changes, and
 * OnDrawItem then picks a colour from three states in order: selected, hovered, then plain. The
 * item text is split at " [" so that the name appears on top and the bracketed part appears
 * smaller below it. The focus handlers repaint the selected row, and the window style is adjusted
 * when the handle is created.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DeviceSelector.Scripts.CustomControls
{
    public class ListBoxEx : ListBox
    {
        /// <summary>
        /// One gradient spans x from 0 to 1000 for every selected row, so each row shows the same
        /// colour slice at the same horizontal position. The brush is used both as the fill and as
        /// the outline pen.
        /// </summary>
        public LinearGradientBrush itemSelectedColour = new LinearGradientBrush(new Point(0, 0), new Point(1000, 0), Color.FromArgb(229, 8, 127), Color.FromArgb(232, 55, 77));

        public Color itemHoverColour = Color.FromArgb(255, 229, 243);
        public Color itemInactiveColour = Color.FromArgb(240, 240, 240);

        /// <summary>
        /// A value of -1 means no row is under the pointer, which is also what IndexFromPoint
        /// returns for empty space.
        /// </summary>
        private int _trackedIndex = -1;       
        /// <summary>
        /// Each change invalidates only the old and new hover rows, so a mouse move repaints at
        /// most two rectangles. The selected row is skipped because its colour does not depend on
        /// hover.
        /// </summary>
        private int trackedIndex
        {
            get { return _trackedIndex; }
            set
            {
                if (value != _trackedIndex)
                {
                    // The bounds check covers items removed after the index was tracked, since
                    // GetItemRectangle rejects an index outside the list.
                    if (_trackedIndex >= 0 && _trackedIndex < Items.Count && _trackedIndex != SelectedIndex)
                        Invalidate(GetItemRectangle(_trackedIndex));
                    _trackedIndex = value;
                    if (_trackedIndex >= 0 && _trackedIndex != SelectedIndex)
                    {
                        Invalidate(GetItemRectangle(_trackedIndex));
                    }
                }
            }
        }
               
        public ListBoxEx()
        {
            DrawMode = DrawMode.Normal;
            SetDoubleBuffered();
        }

        public void SetDoubleBuffered()
        {
            //added to reduce flicker
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            var r = e.Bounds;


            Brush tbrush, rbrush;
            Pen pen;

            //choose colours depending on whether the ListBoxEx is focused
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                if (this.Focused)
                {
                    rbrush = itemSelectedColour;
                    pen = new Pen(itemSelectedColour);
                    tbrush = Brushes.White;
                }
                else
                {
                    rbrush = itemSelectedColour;
                    pen = new Pen(itemSelectedColour);
                    tbrush = Brushes.White;
                }
                
                
            }
            else if (e.Index == trackedIndex)
            {
                rbrush = new SolidBrush(itemHoverColour);
                pen = new Pen(itemHoverColour);
                tbrush = Brushes.Black;
            }
            else
            {
                rbrush = new SolidBrush(itemInactiveColour);
                pen = new Pen(itemInactiveColour);
                tbrush = Brushes.Black;
            }

            //draw the listbox items
            if (Items.Count > 0 && Items[e.Index] != null)
            {
                var text = Items[e.Index].ToString();
                var final_text = text;

                // Example: "Panel A [USB] (3)" gives text "Panel A". final_text starts as "[USB]
                // (3)", then '(' is found at index 6 and cutting at 5 drops the space, leaving
                // "[USB]". Without " [", both lines show the whole string.
                int start_1 = text.IndexOf(" [");

                if(start_1 != -1)
                {
                    //Get the first text out
                    text = text.Substring(0, start_1);

                    //Get the bracketed part out
                    final_text = final_text.Substring(start_1+1);
                    start_1 = final_text.IndexOf('(');
                    if (start_1 != -1)
                        final_text = final_text.Substring(0, start_1 - 1);
                }

                Point startPoint = r.Location;
                // The second line starts 24 pixels below the row top and its box is 20 pixels
                // shorter, so it sits under the first line inside the row.
                startPoint.Offset(0, 24);


                r.Location = startPoint;
                r.Height -= 20;

                float size = e.Font.Size;
                // The font is four points smaller than the control's font, for example 12 becomes
                // 8, so the control font must be larger than 4 points or Font rejects the size.
                var new_font = new Font("Segoe UI", (size - 4));
                var sf1 = new StringFormat { Alignment = StringAlignment.Center,
                     LineAlignment = StringAlignment.Near};

                
                // The fill goes first and the outline in the same colour goes after it, then the
                // text is drawn over both.
                e.Graphics.FillRectangle(rbrush, e.Bounds);
                e.Graphics.DrawRectangle(pen, e.Bounds);
                // Draw the text.
                e.Graphics.DrawString(text, e.Font, tbrush, e.Bounds, sf1);


                e.Graphics.DrawString(final_text, new_font, tbrush, r, sf1);

                new_font.Dispose();
                sf1.Dispose();
            }

            pen.Dispose();
            if (rbrush != itemSelectedColour)
                rbrush.Dispose();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            trackedIndex = -1;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            trackedIndex = IndexFromPoint(e.Location);
            base.OnMouseMove(e);
        }


        protected override void OnGotFocus(EventArgs e)
        {
            // The selected branch tests Focused, so the selected row is repainted whenever focus
            // changes.
            if (SelectedIndex >= 0) RefreshItem(SelectedIndex);
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (SelectedIndex >= 0) RefreshItem(SelectedIndex);
            base.OnLostFocus(e);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // The style is read when the window handle is created, so this change applies to
                // each new handle.
                CreateParams p = base.CreateParams;
                p.Style &= ~0x02000000;  // Turn off WS_CLIPCHILDREN
                return p;
            }
        }


    }


}
